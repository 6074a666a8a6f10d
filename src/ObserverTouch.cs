/*
 * One touch on an ObserverCollider: the Collider that was touched.
 */
using UnityEngine;

public class ObserverTouch
{
	public Collider TouchCollider;

	public ObserverTouch(Collider touchCollider)
	{
		TouchCollider = touchCollider;
	}
}
