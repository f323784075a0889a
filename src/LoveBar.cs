using UnityEngine;
using UnityEngine.UI;

public class LoveBar : MonoBehaviour
{
    private RectTransform loveBar01Rect;
    private RectTransform loveBar02Rect;
    //百分比
    private int lvPercent;
    // Use this for initialization
    void Start()
    {
        loveBar01Rect = transform.GetComponent<RectTransform>();
        loveBar02Rect = transform.Find("Love_Bar02").GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        SetValue();
    }

    private void SetValue()
    {
        // The share of the level's coins already recycled, as a whole percent, as on the
        // continue screen: 3 recycled of 10 gives 30.
        lvPercent = (int)((Global.levelCoinNum - Global.remainCoinNum) * 100f / Global.levelCoinNum);
        // The fill width is lvPercent percent of the outer bar. At 50 with a bar 400 wide, the
        // fill is 200. Height is fixed at 30.
        float widthValue = lvPercent * loveBar01Rect.sizeDelta.x / 100;
        loveBar02Rect.sizeDelta = new Vector2(widthValue, 30);
    }

}
