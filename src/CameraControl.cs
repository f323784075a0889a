using UnityEngine;

public class CameraControl : MonoBehaviour
{
	// 游戏开发时设置的屏幕宽高
	private float devHeight = 22.8f;
	private float devWidth = 12.42f;

	// 游戏开发时设置的相机大小
	private float cameraSize = 7.2f;

	// Start is called before the first frame update
	void Start()
	{
		float screenRatio = Screen.width * 1.0f / Screen.height;
		// Keeps visible width at 2 * 7.2 * 12.42 / 22.8 ≈ 7.84 units; a 9:16 screen gets size ≈
		// 6.97.
		this.GetComponent<Camera>().orthographicSize = cameraSize * 2 * devWidth / devHeight / (2 * screenRatio);
	}
}
