using System;
using SimpleJson;

/// <summary>
/// One kind of item in the player's depot: CurrentNum copies of item TempID. The server sends it
/// as an array in EDepot order. IsNew marks a synced kind that the player has not yet had in a
/// restaurant (bgoItemNew records each kind it places in SelfPrefs).
/// </summary>
public class bgoDepotData
{
    public bgoDepotData(raltavioGameObjectPlayer InPlayer)
    {
        HostPlayer = InPlayer;
    }

    public bgoDepotData(raltavioGameObjectPlayer InPlayer, int InTempID, int InNum)
        : this(InPlayer)
    {
        TempID = InTempID;
        CurrentNum = InNum;
    }

    /// <summary>
    /// One copy of the kind of a furnishing taken back into the depot.
    /// </summary>
    public bgoDepotData(raltavioGameObjectPlayer InPlayer, bgoFurnishingsData InFurnishing)
        : this(InPlayer, InFurnishing.TempID, 1)
    {
    }

    public raltavioGameObjectPlayer HostPlayer { get; private set; }

    public int TempID { get; set; }

    public int RoleID { get; set; }

    public int CurrentNum { get; set; }

    public bool IsNew { get; set; }

    /// <summary>
    /// The furnishing row of the kind; null when a table lacks it.
    /// </summary>
    public TableData TableDataVar
    {
        get { return TableDataManager.GetSinglenton().GetDataOfItem(TempID); }
    }

    /// <summary>
    /// Takes the server's array (tempID, roleID, currentNum).
    /// </summary>
    public void OnNetSyncAll(JsonArray InData)
    {
        TempID = Convert.ToInt32(InData[(int)EDepot.tempID]);
        RoleID = Convert.ToInt32(InData[(int)EDepot.roleID]);
        CurrentNum = Convert.ToInt32(InData[(int)EDepot.currentNum]);
        IsNew = !SelfPrefs.HasKey(TempID.ToString());
    }

    public bgoDepotData Clone()
    {
        bgoDepotData copy = new bgoDepotData(HostPlayer);
        copy.TempID = TempID;
        copy.RoleID = RoleID;
        copy.CurrentNum = CurrentNum;
        copy.IsNew = IsNew;
        return copy;
    }
}
