using UnityEngine;

public class FailPanel : MonoBehaviour {

    /// <summary>
    /// The fail screen hides itself after the same two seconds after which GameOver shows the
    /// continue or reward screen.
    /// </summary>
    public void Init() {
        Invoke("Hide", 2f);
    }

    void Hide() {
        gameObject.SetActive(false);
    }
}
