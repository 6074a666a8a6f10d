/*
 * Stores a serializable rotation tween: an inspector-set target vector, a runtime start vector,
 * and TweenRotation set as its type on construction.
 */
using System;
using UnityEngine;

[Serializable]
public class TweenRotationObject : BaseTweenObject
{
	public Vector3 tweenValue;

	private Vector3 _startValue;

	public TweenRotationObject()
	{
		tweenType = TweenType.TweenRotation;
	}

	public Vector3 startValue
	{
		get
		{
			return _startValue;
		}
		set
		{
			_startValue = value;
		}
	}
}
