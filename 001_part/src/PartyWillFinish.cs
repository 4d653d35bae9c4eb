/*
 * Network callback for a party-ending request: success and failure both set PartyManager's
 * willFinishFlag, so the party is marked as finishing whatever the reply is.
 */
using UnityEngine;

class PartyWillFinish : INetWork
{
    public static PartyWillFinish singleton;

    public PartyWillFinish()
    {

    }

    private void Start()
    {
        singleton = this;
    }

    public override void ReturnSuccess()
    {
        if (PartyManager.singleton)
            PartyManager.singleton.willFinishFlag = true;
    }

    public override void ReturnFail()
    {
        if (PartyManager.singleton)
            PartyManager.singleton.willFinishFlag = true;
    }
}
