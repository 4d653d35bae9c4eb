/*
 * Base for popup boxes: Init prepares one, and Show opens it with an item id, a text and open and
 * close callbacks.
 */
using UnityEngine;

public abstract class Box : INetWork
{
    public abstract void Init();
    public abstract void Show(int itemId, string context, WhenUIOpenDo openDo, WhenUICloseDo closeDo);

}
