/// <summary>
/// Static record of the current scene and the previous one, which starts at LOGIN.
/// </summary>
public class LodingSence
{
	 public static SenceName senceName;

     public static SenceName lastSence = SenceName.LOGIN;//上一次游戏场景


}
