/*
 * Moves the object back and forth with iTween at a constant speed between its start and Axis_Value
 * on one axis, pausing whenever iTween reports a completed leg. moveAxis accepts X, Y or Z in
 * either case; any other value leaves the object still.
 */
using UnityEngine;
using System.Collections;

public class Train_Move : MonoBehaviour
{
   
    private float waitTime;
    /*一个方向的移动距离*/
    public float Axis_Value;
    /*起始方向*/
    public string moveAxis;
    /*移动速度*/
	public float speed = 10;


   
    // Use this for initialization
    void Start()
    {
        if (moveAxis == "X" || moveAxis == "x")
        {
            // oncompletetarget sends the callback to this object, where the parameterless
            // PauseTween starts the timed pause.
            iTween.MoveTo(gameObject, iTween.Hash("x", Axis_Value, "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong, "oncomplete", "PauseTween", "oncompletetarget", gameObject));
        }
        if (moveAxis == "Y" || moveAxis == "y")
        {
            iTween.MoveTo(gameObject, iTween.Hash("y", Axis_Value, "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong, "oncomplete", "PauseTween", "oncompletetarget", gameObject));
        }
        if (moveAxis == "Z" || moveAxis == "z")
        {
            iTween.MoveTo(gameObject, iTween.Hash("z", Axis_Value, "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong, "oncomplete", "PauseTween", "oncompletetarget", gameObject));
        }
    }

   

    void PauseTween()
    {
        // The argument is the pause in seconds.
        StartCoroutine(PauseTween(7));
    }
    IEnumerator PauseTween(float waitTime)
    {
        // Pause and Resume act on every iTween on this object.
        iTween.Pause(gameObject);
        yield return new WaitForSeconds(waitTime);
        iTween.Resume(gameObject);
    }
}
