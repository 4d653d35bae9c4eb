/// <summary>
/// Static class exposing one public string field, szn, that any code can read or overwrite.
/// </summary>
public static class MyInfor
{
	public static string szn = "YOUR_SECRET_KEY";//这是你要输入的密钥
}
