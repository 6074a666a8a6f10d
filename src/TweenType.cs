/*
 * The kinds of tween data: alpha, position and rotation.
 */
public enum TweenType
{
	TweenAlpha,
	TweenPosition,
	TweenRotation
}
