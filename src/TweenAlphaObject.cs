/*
 * Stores a serializable fade tween: an inspector-set target alpha, a runtime start alpha, and
 * TweenAlpha set as its type on construction.
 */
using System;
using UnityEngine;

[Serializable]
public class TweenAlphaObject : BaseTweenObject
{
	public float tweenValue;

	private float _startValue;

	public TweenAlphaObject()
	{
		tweenType = TweenType.TweenAlpha;
	}

	public float startValue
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
