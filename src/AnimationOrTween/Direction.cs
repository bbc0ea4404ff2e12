namespace AnimationOrTween {
/// <summary>
/// Used by animating and tweening scripts.
/// </summary>

public enum Direction
{
	/// <summary>
	/// The sign encodes play direction; zero flips the current direction.
	/// </summary>
	Reverse = -1,
	Toggle = 0,
	Forward = 1,
}
}
