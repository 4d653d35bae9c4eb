/// <summary>
/// Two message box kinds, numbered 0 and 1.
/// </summary>
public enum EMessageBox
{
	PropBuy,
	DialogBox
}
