using UnityEngine;

/// <summary>
/// The information panel that a tap on a guest ("Clients") opens over that guest.
/// </summary>
public class InformationManager : MonoBehaviour
{
    public static InformationManager singleton;

    /// <summary>The guest's information panel, with an InformationControll.</summary>
    public GameObject clientsInformation;

    void Awake()
    {
        singleton = this;
    }

    void OnDestroy()
    {
        if (singleton == this)
        {
            singleton = null;
        }
    }

    /// <summary>
    /// Shows the panel over the guest tapped; it follows the guest until clicked or the guest goes.
    /// </summary>
    public void SetSysClientsInformationTrue(GameObject client)
    {
        if (clientsInformation == null || client == null)
        {
            return;
        }
        clientsInformation.SetActive(true);
        InformationControll info = clientsInformation.GetComponent<InformationControll>();
        if (info != null)
        {
            info.SetParentInfor(client);
        }
    }
}
