namespace AnimationOrTween {
/// <summary>
/// Used by animating and tweening scripts.
/// </summary>

public enum Trigger
{
	/// <summary>
	/// The True and False variants fire on only one edge of the paired event.
	/// </summary>
	OnClick,
	OnHover,
	OnPress,
	OnHoverTrue,
	OnHoverFalse,
	OnPressTrue,
	OnPressFalse,
	OnActivate,
	OnActivateTrue,
	OnActivateFalse,
	OnDoubleClick,
    OnSelect,
	OnSelectTrue,
	OnSelectFalse,
}
}
