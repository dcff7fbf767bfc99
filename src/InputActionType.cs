/// <summary>
/// The back key: InputManager posts it as Back, the menus read it as Cancel or Exit.
/// </summary>
public enum InputActionType
{
	Back,
	Cancel = Back,
	Exit = Back
}
