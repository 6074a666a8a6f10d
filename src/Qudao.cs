/*
 * At start, calls the Android activity's QuDao method. QudaoReward, given "1", replaces the text
 * of the first child's TextMesh with a two-line label.
 */
using UnityEngine;

public class Qudao : MonoBehaviour
{
    private TextMesh text;
    void Awake()
    {
       
        text = transform.GetChild(0).GetComponent<TextMesh>();
    }

    void Start()
    {
        // 渠道包调用 QuDao 方法
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("QuDao");
            }
        }
    }
    void QudaoReward(string str)
    {
        // Any other string leaves the label unchanged.
        if (str == "1")
            text.text = "联系\n客服";
    }
}
