/*
 * Maps network variable IDs to properties of a host type and writes incoming server values into
 * them. The constructor scans the type once for properties tagged with NetSyncAttribute and orders
 * them by NetAttrID, so each ID becomes a list index. OnNetSync converts a raw value to the
 * property's type and writes it only when it differs. On raltavioGameObjectBase hosts it then
 * raises OnPropertyChanged. CreateOrGetFactory keeps one factory per type in a static dictionary,
 * so the reflection scan runs once per type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

public class NetSyncFactory
{
    System.Type mHostType;
    /// <summary>
    /// Indexed by sync ID: element i is the property whose NetAttrID is i.
    /// </summary>
    List<PropertyInfo> mSyncProperties;
    public NetSyncFactory(System.Type InType)
    {
        mHostType = InType;
        Dictionary<int, PropertyInfo> Properties = new Dictionary<int, PropertyInfo>();
        mSyncProperties = new List<PropertyInfo>();
        PropertyInfo[] Propers = InType.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        foreach (PropertyInfo prope in Propers)
        {
            object[] ats = prope.GetCustomAttributes(typeof(NetSyncAttribute), false);
            if (ats != null)
            {
                if (ats.Length == 1 && ats[0] is NetSyncAttribute)
                {
                    int Key = (ats[0] as NetSyncAttribute).NetAttrID;
                    // Add throws on a repeated ID, so each ID may belong to only one property of
                    // the type.
                    Properties.Add(Key, prope.DeclaringType.GetProperty(prope.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance));
                }
                else
                    if (ats.Length > 1)
                    {
                        Debuger.LogError("the Type " + InType.Name + " 's property " + prope.Name + " does not have valid NetSyncs");
                        Debug.DebugBreak();
                    }
            }

        }
        // IDs must run from 0 to Count-1 with no gaps; for example, IDs 0, 1 and 3 give Count 3,
        // and then Properties[2] throws KeyNotFoundException.
        for (int i = 0 ; i< Properties.Count; ++i)
        {
            mSyncProperties.Add(Properties[i]);
        }
    }
    public void OnNetSync(object InHostObj, int InID,object InNetValue)
    {
        if (InHostObj == null)
        {
            Debuger.LogError("NetSyncFactory : InHostObj must be valid!");
            return;
        }
        if (InHostObj.GetType() != mHostType)
        {
            Debuger.LogError("NetSyncFactory : InHostObj[" + InHostObj.GetType().Name + "] is not type of " + mHostType.Name);
        }
        // An ID past the end of the list is reported and ignored, so a server field with no
        // matching property changes nothing.
        if (InID>=mSyncProperties.Count)
        {
            Debuger.LogError("服务器有新字段，速速与阿杰联系,并且更新"+InHostObj.GetType()+"脚本的第"+InID+"个通讯字段");
            return;
        }
        PropertyInfo Prop = mSyncProperties[InID];
        object ConvertValue = null;
        // Only int, float and string properties are handled; any other type leaves ConvertValue
        // null and falls to the error branch.
        if (Prop.PropertyType == typeof(int)) 
        {
            ConvertValue = System.Convert.ToInt32(InNetValue);
        }
        else if (Prop.PropertyType == typeof(float))
        {
            ConvertValue = System.Convert.ToSingle(InNetValue);
        }
        else if (Prop.PropertyType==typeof(string))
        {
            ConvertValue = System.Convert.ToString(InNetValue);
        }
        if (ConvertValue != null)
        {
            object OldValue = Prop.GetValue(InHostObj,null);
            // Boxed values compare by value, so resending 5 to a property that already holds 5
            // neither writes nor raises a change.
            if (!ConvertValue.Equals(OldValue))
            {
                Prop.SetValue(InHostObj, ConvertValue, null);
                if (InHostObj is raltavioGameObjectBase)
                {
                    (InHostObj as raltavioGameObjectBase).OnPropertyChanged(Prop.Name, ConvertValue, OldValue);
                }
            }
        }
        else
        { 
            Debuger.LogError("NetSyncFactory : " + mHostType.Name+ " 'sProperty " + Prop.Name + " type is not supported.");
            Debug.DebugBreak();
        }
    }


    static Dictionary<System.Type, NetSyncFactory> Factories = new Dictionary<Type, NetSyncFactory>();
    /// <summary>
    /// Returns the cached factory for InType, building and storing it on the first request.
    /// </summary>
    public static NetSyncFactory CreateOrGetFactory(System.Type InType)
    {
        NetSyncFactory ret = null;
        if (!Factories.TryGetValue(InType, out ret))
        {
            try { ret = new NetSyncFactory(InType); }
            catch(Exception e)
            {
                Debuger.LogError("the Type " + InType.Name + " cannot create sync factory : " + e.Message);
                Debug.DebugBreak();
            }
            Factories.Add(InType, ret);
            return ret;
        }
        else
        {
            return ret;
        }
    }
}
