/// <summary>
/// Static login status, starting at Login.
/// </summary>
public class LoginConstValue
{
    public static LoginStatus loginState = LoginStatus.Login;
}
