/*
 * A MonoBehaviour base whose four success and failure callbacks, with or without a JsonObject, do
 * nothing unless a subclass overrides them.
 */
using SimpleJson;
using UnityEngine;

public class INetWork : MonoBehaviour
{
    public virtual void ReturnSuccess()
    {
    }

    public virtual void ReturnFail()
    {
    }

    public virtual void ReturnSuccess(JsonObject data)
    {
    }

    public virtual void ReturnFail(JsonObject data)
    {
    }
}
