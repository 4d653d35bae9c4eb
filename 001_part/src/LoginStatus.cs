/// <summary>
/// The client's login status (LoginConstValue.loginState).
/// </summary>
public enum LoginStatus
{
    Login,
}
