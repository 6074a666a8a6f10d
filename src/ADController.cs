/*
 * When the class is first used, its static constructor creates a persistent "AndroidObj"
 * GameObject and stores its ADController component in instance. ShowChaPing calls the Android
 * activity's Move method.
 */
using UnityEngine;

public class ADController : MonoBehaviour
{
    public static ADController instance;
    static ADController()
    {
        Debug.Log("初始化");
        GameObject controller = new GameObject("AndroidObj");
        DontDestroyOnLoad(controller);
        instance = controller.AddComponent<ADController>();

    }
    // 一个普通的插屏
    public void ShowChaPing()
    {
        Debug.Log("一个普通的插屏");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("Move");
            }
        }
    }
}
