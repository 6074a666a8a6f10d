/*
 * Stores a serializable position tween: an inspector-set target vector, a runtime start vector,
 * and TweenPosition set as its type on construction.
 */
using System;
using UnityEngine;

[Serializable]
public class TweenPositionObject : BaseTweenObject
{
	public Vector3 tweenValue;

	private Vector3 _startValue;

	public TweenPositionObject()
	{
		tweenType = TweenType.TweenPosition;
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
