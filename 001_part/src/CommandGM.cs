/*
 * Toggleable GM console drawn with IMGUI. OnGmCmd flips whether it is shown. Each Upload press
 * sends the text area to the server on cs.handler.gmOrder, one request per line. AddMoney uploads
 * three addmoney lines with arguments 6, 7 and 8, unless the player's RoleGold, RoleRMB or
 * FamousNum already reaches that amount; in that case it writes a message into the text area
 * instead.
 */
using UnityEngine;
using SimpleJson;


public class CommandGM : MonoBehaviour
{
    private bool openGMCMD = false;
    private string commandString = string.Empty;

    


    void Update()
    {
       
    }

    void OnGmCmd()
    {
        openGMCMD = !openGMCMD;
    }

    void OnGUI()
    {
        if (openGMCMD)
        {
            commandString = GUI.TextArea(new Rect(0, Screen.height - 50, Screen.width / 4, 50), commandString, 600);

            if (GUI.Button(new Rect(0, Screen.height - 150, 100, 30), "AddMoney"))
            {

                if (raltavioGameGlobal.Singleton.Player.RoleGold >= 1073741823
                     || raltavioGameGlobal.Singleton.Player.RoleRMB >= 1073741823
                     || raltavioGameGlobal.Singleton.Player.FamousNum >= 1073741823)
                {
                    commandString = " 人心不足蛇吞象啊！\n 就不给你加，你咬我啊";
                    return;
                }
                Upload("addmoney 6 " + 1073741823 + "\naddmoney 7 " + 1073741823 + "\naddmoney 8 " + 1073741823);


            }
            if (GUI.Button(new Rect(0, Screen.height - 100, 100, 30), "Upload"))
            {
                Upload(commandString);
            }
        }
    }
    void Upload(string InCommand)
    {
        if (InCommand.Trim() != string.Empty)
        {
            // The text test hides the console and calls TestFPS.singleton.OpenTest instead of
            // sending anything.
            if (InCommand.Trim() == "test")
            {
                openGMCMD = !openGMCMD;
                TestFPS.singleton.OpenTest();
                return;
            }
            Debuger.Log("开始上传GM命令");

            // Every line, empty ones included, becomes its own request; nothing is sent while
            // pclient is null, and only a result of 0 is logged.
            string[] commandStrings = InCommand.Split('\n');
            for (int i = 0; i < commandStrings.Length; i++)
            {
                if (ServerConfig.pclient != null)
                {
                    JsonObject jo = new JsonObject();
                    jo.Add("strOrder", commandStrings[i]);
                    object re = null;

                    ServerConfig.pclient.request("cs.handler.gmOrder", jo, null, (data) =>
                    {
                        if (data.TryGetValue("result", out re))
                        {
                            if (System.Convert.ToInt32(re) == 0)
                                Debuger.Log("上传玩家基础数据成功");
                        }
                    });
                }
            }
        }
    }
}
