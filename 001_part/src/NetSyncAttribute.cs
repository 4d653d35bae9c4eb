/*
 * Attribute for properties that holds an integer network attribute ID, set once by its constructor
 * and readable afterwards.
 */
using System;
/// <summary>
/// 用于为同步类的同步属性赋值网络消息Id
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class NetSyncAttribute : System.Attribute
{
    public int NetAttrID
    {
        get;
        private set;
    }

    /// <param name="InNetAttrID">表示此属性的所在的值类</param>
    public NetSyncAttribute(int InNetAttrID)
    {
        NetAttrID = InNetAttrID;
    }
}
