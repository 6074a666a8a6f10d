/*
 * Base of the serializable tween data classes: the kind of tween, set by each subclass.
 */
using System;

[Serializable]
public class BaseTweenObject
{
	public TweenType tweenType;
}
