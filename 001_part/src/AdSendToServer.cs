using SimpleJson;
using UnityEngine;

/// <summary>
/// Starts an advertising campaign ("cs.handler.sendAdvert"). AdvertisementManager has checked the
/// slot and the price; the server takes the money and answers with the "onRoleAdvert" push, which
/// starts the campaign on screen.
/// </summary>
public class AdSendToServer : INetWork
{
    public static AdSendToServer singleton;

    void Awake()
    {
        singleton = this;
    }

    /// <summary>
    /// 开始投放广告
    /// </summary>
    /// <param name="adId">广告ID (1001 ...)</param>
    public void OnStartButtonDown(int adId)
    {
        JsonObject jo = new JsonObject();
        jo.Add("advertID", adId);
        GameManager.singleton.UploadData(RequestRoute.ADVERTISEMENT, jo, this);
    }

    public override void ReturnSuccess()
    {
        Debuger.Log("广告投放成功");
    }

    public override void ReturnFail()
    {
        MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "广告投放失败，请稍后再试！");
    }
}
