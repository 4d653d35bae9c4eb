using System.Collections.Generic;
using SimpleJson;

/// <summary>
/// Base of the game's data objects (player, restaurant, employee, cookbook, sauce, friend...): handlers per
/// property name that hear its changes, and the server sync of its [NetSync] properties through the
/// NetSyncFactory of its type (a server array's position i is the property whose NetSync id is i).
/// </summary>
public class raltavioGameObjectBase
{
    /// <summary>
    /// Positions of a role's fields in the server's role array (the NetSync ids of ERole), as a friend's data is
    /// synced one field at a time.
    /// </summary>
    public enum ESQL
    {
        NAME = (int)ERole.RoleName,
        HEADID = (int)ERole.HeadID,
        HEADMODEID = (int)ERole.HeadModeID,
        MODELID = (int)ERole.ModeID,
    }

    private Dictionary<string, DelPropertyChanged> m_PropertyChanged = new Dictionary<string, DelPropertyChanged>();

    public void RegisterPropertyChanged(string InPropertyName, DelPropertyChanged InHandler)
    {
        lock (m_PropertyChanged)
        {
            DelPropertyChanged VHandlers;
            m_PropertyChanged.TryGetValue(InPropertyName, out VHandlers);
            m_PropertyChanged[InPropertyName] = VHandlers + InHandler;
        }
    }

    public void UnRegisterPropertyChanged(string InPropertyName, DelPropertyChanged InHandler)
    {
        lock (m_PropertyChanged)
        {
            DelPropertyChanged VHandlers;
            if (m_PropertyChanged.TryGetValue(InPropertyName, out VHandlers))
            {
                VHandlers -= InHandler;
                if (VHandlers == null)
                    m_PropertyChanged.Remove(InPropertyName);
                else
                    m_PropertyChanged[InPropertyName] = VHandlers;
            }
        }
    }

    /// <summary>
    /// Removes the handler from every property it listens to.
    /// </summary>
    public void UnRegisterPropertyChanged(DelPropertyChanged InHandler)
    {
        lock (m_PropertyChanged)
        {
            foreach (string VName in new List<string>(m_PropertyChanged.Keys))
            {
                UnRegisterPropertyChanged(VName, InHandler);
            }
        }
    }

    public void OnPropertyChanged(string InPropertyName, object InValue, object InOldValue)
    {
        DelPropertyChanged VHandlers;
        lock (m_PropertyChanged)
        {
            m_PropertyChanged.TryGetValue(InPropertyName, out VHandlers);
        }
        if (VHandlers != null)
        {
            VHandlers(this, InPropertyName, InValue, InOldValue);
        }
    }

    /// <summary>
    /// For changes that have no old value (something added, a list rebuilt).
    /// </summary>
    public void OnPropertyChanged(string InPropertyName, object InValue)
    {
        OnPropertyChanged(InPropertyName, InValue, null);
    }

    /// <summary>
    /// Sets every NetSync property from the server's array, in position order.
    /// </summary>
    public void OnNetSyncAll(JsonArray InNetData)
    {
        NetSyncFactory VFactory = NetSyncFactory.CreateOrGetFactory(GetType());
        if (VFactory == null || InNetData == null)
            return;
        for (int i = 0; i < InNetData.Count; i++)
        {
            VFactory.OnNetSync(this, i, InNetData[i]);
        }
    }

    /// <summary>
    /// Sets the NetSync property whose id is InID.
    /// </summary>
    public void OnNetSyncOne(int InID, object InNetValue)
    {
        NetSyncFactory VFactory = NetSyncFactory.CreateOrGetFactory(GetType());
        if (VFactory == null)
            return;
        VFactory.OnNetSync(this, InID, InNetValue);
    }
}
