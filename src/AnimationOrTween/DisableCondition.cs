namespace AnimationOrTween {
/// <summary>
/// Used by animating and tweening scripts.
/// </summary>

public enum DisableCondition
{
	/// <summary>
	/// Values match Direction: -1 is reverse, 1 is forward, 0 means neither.
	/// </summary>
	DisableAfterReverse = -1,
	DoNotDisable = 0,
	DisableAfterForward = 1,
}
}
