namespace AnimationOrTween {
/// <summary>
/// Used by animating and tweening scripts.
/// </summary>

public enum EnableCondition
{
	/// <summary>
	/// Zero leaves the target's active state unchanged.
	/// </summary>
	DoNothing = 0,
	EnableThenPlay = 1,
}
}
