/*
 * Models a friend who can be employed in one of the local player's restaurants, filled from an
 * 11-element server array. SC_SyncFriendData writes each field through SetValue, which raises a
 * property-change event only when a value really changes. Two handlers registered in the
 * constructor react to those events: a change to FCloseNum reloads the EmployeeFriendData row, and
 * a change to FRestID looks up the host restaurant and, in the UI scene, rebuilds the friend's 3D
 * figure under that restaurant's employee object. CompareTo orders friends by employment time,
 * largest first.
 */
using System;
using UnityEngine;

using SimpleJson;

public class raltavioGameObjectFriend : raltavioGameObjectPlayer, System.IComparable<raltavioGameObjectFriend>
{
    /// <summary>
    /// Refers to the figure built in the UI scene; its object is destroyed when FRestID moves to
    /// another restaurant or becomes 0.
    /// </summary>
    public Players FriendGameObjectScript;
    /// <summary>
    /// Cached lookup keyed by FCloseNum; Data fills it lazily, and every FCloseNum change refreshes
    /// it.
    /// </summary>
    private EmployeeFriendData m_Data;
    public raltavioGameObjectFriend()
    {
        this.RegisterPropertyChanged("FCloseNum", this._UpdateData_WhenCloseNumChanged);
        this.RegisterPropertyChanged("FRestID", this._UpdateScript_WhenFRestIDChanged);
    }

    ~raltavioGameObjectFriend()
    {
        this.RegisterPropertyChanged("FCloseNum", this._UpdateData_WhenCloseNumChanged);
        this.RegisterPropertyChanged("FRestID", this._UpdateScript_WhenFRestIDChanged);
    }

    public raltavioGameObjectRestaurant HostRestaurant { get; private set; }

    public int FRoleID { get; private set; }
    public string FRoleName { get; private set; }
    public int FHeadID { get; private set; }
    public int FHeadModeID { get; private set; }
    public int FBodyModeID { get; private set; }
    public int FSexID { get; private set; }
    public string FRestaurantName { get; private set; }
    public int FLevelNum { get; private set; }
    public int FCloseNum { get; private set; }
    public int FEmployTime { get; private set; }
    public int FRestID { get; private set; }

    private void _UpdateData_WhenCloseNumChanged(raltavioGameObjectBase InGameObject, string InPropertyName, object InValue, object InOldValue)
    {
        this.m_Data = EmployeeFriendDataManager.GetSingleton().GetData(this.FCloseNum);
    }

    private void _UpdateScript_WhenFRestIDChanged(raltavioGameObjectBase InGameObject, string InPropertyName, object InValue, object InOldValue)
    {
        if (this.FRestID != 0)
        {
            // Resolved through the global local player, so Player must already be created.
            this.HostRestaurant = raltavioGameGlobal.Singleton.Player.GetRestaurantById(this.FRestID);

            // Figures are only built when the UI scene is loaded; in any other scene only
            // HostRestaurant is updated.
            if (Application.loadedLevel == (int)ScenesLevel.UI)
            {

                if (this.HostRestaurant == null)
                {
                    Debuger.LogError("餐厅没找到");
                    return;
                }

                if (RoleCustomizationNan.instance == null)
                {
                    Debuger.LogError("RoleCustomizationNan 未初始化");
                    return;
                }

                if (this.HostRestaurant.EmployeeGameObjects == null)
                {
                    Debuger.LogError("餐厅未初始化完");
                    return;
                }
                
                // The old figure is destroyed first so a friend never has two figures after
                // changing restaurants.
                if (this.FriendGameObjectScript != null)
                    GameObject.DestroyImmediate(this.FriendGameObjectScript.gameObject);

                // FSexID 1 selects the RoleCustomizationNan builder and any other value selects
                // RoleCustomizationNv; head and body models come from FHeadModeID and FBodyModeID.
                GameObject go = FSexID == 1 ? RoleCustomizationNan.instance.LoadFBX(string.Empty, FHeadModeID, FBodyModeID, this.HostRestaurant.EmployeeGameObjects.transform)
                : RoleCustomizationNv.instance.LoadFBX(string.Empty, FHeadModeID, FBodyModeID, this.HostRestaurant.EmployeeGameObjects.transform);

                go.name = "FriendEmployee_" + this.FRoleID;
                // Kept across scene loads, so the figure lives until FRestID changes again.
                GameObject.DontDestroyOnLoad(go);

                this.FriendGameObjectScript = go.AddComponent<Players>();
                this.FriendGameObjectScript.HostRestaurant = this.HostRestaurant;
                var moveScript = go.AddComponent<FriEmployee>();
                moveScript.SetRoleID(this.FRoleID);
                // 角色碰撞体
                go.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
                // With its centre at y 1 and a height of 2, the capsule spans from the figure's
                // origin up to y 2.
                go.GetComponent<CapsuleCollider>().height = 2;
                // The sound follows the same FSexID test as the model.
                go.AddComponent<SoundYouWantPlay>().youWantPalySound = (FSexID == 1 ? SoundManager.SoundEnum.boy : SoundManager.SoundEnum.girl);
                
            }
        }
        else
            if (this.FriendGameObjectScript != null)
            GameObject.DestroyImmediate(this.FriendGameObjectScript.gameObject);
    }

    public EmployeeFriendData Data
    {
        get
        {
            if (this.m_Data == null)
            {
                this.m_Data = EmployeeFriendDataManager.GetSingleton().GetData(this.FCloseNum);
            }
            return this.m_Data;
        }
    }

    internal void SC_SyncFriendData(JsonArray InEmployeeDatas)
    {
        // Fewer than 11 elements logs an error and returns without changing any field.
        if (InEmployeeDatas.Count < 11)
        {
            Debuger.LogError("onFriendList 数据解析错误！ data = " + InEmployeeDatas);
            return;
        }
        this.SetValue("FRoleID", InEmployeeDatas[0]);
        this.SetValue("FRoleName", InEmployeeDatas[1]);
        this.SetValue("FHeadID", InEmployeeDatas[2]);
        this.SetValue("FHeadModeID", InEmployeeDatas[3]);
        this.SetValue("FBodyModeID", InEmployeeDatas[4]);
        this.SetValue("FSexID", InEmployeeDatas[5]);
        this.SetValue("FRestaurantName", InEmployeeDatas[6]);
        this.SetValue("FLevelNum", InEmployeeDatas[7]);
        // FCloseNum comes before FRestID, and FRestID is set last, so the FRestID handler already
        // sees this sync's sex, model IDs and role ID when it builds the figure.
        this.SetValue("FCloseNum", InEmployeeDatas[8]);
        this.SetValue("FEmployTime", InEmployeeDatas[9]);
        this.SetValue("FRestID", InEmployeeDatas[10]);
    }

    private void SetValue(string pro, object newValue)
    {
        // The property is found by name, so pro must exactly match a public property of this type.
        System.Reflection.PropertyInfo p = this.GetType().GetProperty(pro);
        object oldValue = p.GetValue(this, null);

        // Converts raw JSON values to the property type: a value read as a long 3 becomes int 3
        // and then equals an old int 3, while a boxed long and int never compare equal.
        if (p.PropertyType == typeof(int))
        {
            newValue = Convert.ToInt32(newValue);
        }
        else if (p.PropertyType == typeof(string))
        {
            newValue = Convert.ToString(newValue);
        }

        // The property is set and OnPropertyChanged raised only on a real change, so resyncing
        // identical data does not rebuild the figure.
        if (newValue.Equals(oldValue) == false)
        {
            p.SetValue(this, newValue, null);
            this.OnPropertyChanged(pro, newValue, oldValue);
        }
    }

    public int CompareTo(raltavioGameObjectFriend other)
    {
        // Gives descending order: with this at 10 and other at 30 the result is 20, so this sorts
        // after other.
        return other.FEmployTime - this.FEmployTime;
    }
}
