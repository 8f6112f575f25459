namespace AnimationOrTween
{
/// <summary>
/// Trigger condition used to determine when to play the animation.
/// </summary>

public enum Trigger
{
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

/// <summary>
/// When the 'visibility' variable is specified, tweens will only be activated if the
/// current value of the boolean in question matches the value of the visibility variable.
/// Useful when specifying a 'Forward' direction and requiring that the tweens be only
/// started when a dialog is visible.
/// </summary>

public enum EnableCondition
{
	DoNothing,
	EnableThenPlay,
}

/// <summary>
/// When the 'visibility' variable is specified, tweens will only deactivate the game object
/// automatically if the current value of the boolean in question matches the value of the
/// visibility variable. Useful when specifying a 'Reverse' direction and requiring that the
/// game object is deactivated after the tweens are done hiding a dialog.
/// </summary>

public enum DisableCondition
{
	/// <summary>
	/// These use the same sign as Direction: -1 is reverse and 1 is forward.
	/// </summary>
	DisableAfterReverse = -1,
	DoNotDisable = 0,
	DisableAfterForward = 1,
}

/// <summary>
/// The direction the animation should play in.
/// </summary>

public enum Direction
{
	/// <summary>
	/// Negative means reverse, positive means forward and zero sits between them.
	/// </summary>
	Reverse = -1,
	Toggle = 0,
	Forward = 1,
}
}
