/*
 * A touch button: raises TouchDown when the finger presses it and TouchUp when it is released, with
 * its own Collider as the touch's TouchCollider. The engine sends OnMouseDown and OnMouseUp only
 * while the button is active and its Collider enabled.
 */
using UnityEngine;

public delegate void ObserverColliderTouchEventHandler(ObserverTouch source);

public class ObserverCollider : MonoBehaviour
{
	public event ObserverColliderTouchEventHandler TouchDown;

	public event ObserverColliderTouchEventHandler TouchUp;

	private void OnMouseDown()
	{
		if (TouchDown != null)
		{
			TouchDown(new ObserverTouch(GetComponent<Collider>()));
		}
	}

	private void OnMouseUp()
	{
		if (TouchUp != null)
		{
			TouchUp(new ObserverTouch(GetComponent<Collider>()));
		}
	}
}
