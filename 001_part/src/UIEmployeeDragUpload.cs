/*
 * When this component is disabled, it finds every employee whose restaurant, state or order
 * differs from its Clone copy and uploads the Clone values in a single request. On failure, the
 * Clone copies of every employee are reset to the live values.
 */
using UnityEngine;
using SimpleJson;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 界面关闭时，向服务器上传我改动了的员工数据
/// </summary>
public class UIEmployeeDragUpload : INetWork
{
    private List<raltavioGameObjectEmployee> allEmployees;//玩家拥有的所有员工
    private void OnDisable()
    {
        allEmployees = raltavioGameGlobal.Singleton.Player.GetAllEmployee();
        StringBuilder sb = new StringBuilder();
        JsonObject inPacket = new JsonObject();
        foreach (raltavioGameObjectEmployee item in allEmployees)
        {
            if (item.RestaurantID != item.RestaurantIDClone
                || item.State != item.StateClone
                || item.UpOrder != item.UpOrderClone)
            {
                // Each entry is RestaurantIDClone@EmployeeID@StateClone@UpOrderClone followed by
                // |. For example, two changes give 3@101@2@1|0@102@0@0 once the trailing | is
                // removed.
                sb.Append(item.RestaurantIDClone).Append("@").Append(item.EmployeeID).Append("@").Append(item.StateClone).Append("@").Append(item.UpOrderClone).Append("|");
            }
        }
        if (sb.Length > 0)
        {
            sb.Remove(sb.Length - 1, 1);
            Debug.LogError(sb);
            inPacket.Add("employeeList", sb.ToString());
            GameManager.singleton.UploadData("cs.handler.changeEmployeeState", inPacket, this);
        }
    }
    public override void ReturnSuccess()
    {
        Debug.LogError("服务器返回成功");
    }
    public override void ReturnFail()
    {
        Debug.LogError("服务器返回失败");     
        // Failure discards all edits, changed or not, by copying the live values back into the
        // Clone fields.
        foreach (var item in allEmployees)
        {
            item.UpOrderClone = item.UpOrder;
            item.StateClone = item.State;
            item.RestaurantIDClone = item.RestaurantID;
        }
    }

}
