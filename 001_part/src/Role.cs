using UnityEngine;

/// <summary>
/// The restaurant owner's own figure (child 0 of the restaurant's RoleManager). The find-food
/// event raises an exclamation mark over it while a guest waits to be served.
/// </summary>
public class Role : MonoBehaviour
{
    /// <summary>The mark over the head; when unset, the child named "GanTanHao" is used.</summary>
    public GameObject ganTanHao;

    public void ActiveGanTanhHao()
    {
        SetGanTanHao(true);
    }

    public void UnActiveGanTanhHao()
    {
        SetGanTanHao(false);
    }

    private void SetGanTanHao(bool InActive)
    {
        if (ganTanHao == null)
        {
            Transform mark = transform.Find("GanTanHao");
            if (mark != null)
            {
                ganTanHao = mark.gameObject;
            }
        }
        if (ganTanHao != null)
        {
            ganTanHao.SetActive(InActive);
        }
    }
}
