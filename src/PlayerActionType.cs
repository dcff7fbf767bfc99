/// <summary>
/// Jump input: a start for either side and one shared end.
/// </summary>
public enum PlayerActionType
{
	JumpLeftStart,
	JumpRightStart,
	JumpEnd
}
