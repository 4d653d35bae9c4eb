using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a drawn restaurant's NPC holder (ResNPC), which holds the restaurant's event people and
/// props. Decorate mode hides them and brings them back when it ends.
/// </summary>
public class EventNpcManager : MonoBehaviour
{
	/// <summary>
	/// The NPCs HideNpc hid, so ShowNpc brings back only those and not ones hidden for other
	/// reasons.
	/// </summary>
	private List<GameObject> hiddenNpcs = new List<GameObject>();

	/// <summary>
	/// Hides every NPC showing under the holder.
	/// </summary>
	public void HideNpc()
	{
		foreach (Transform npc in transform)
		{
			if (npc.gameObject.activeSelf)
			{
				npc.gameObject.SetActive(false);
				hiddenNpcs.Add(npc.gameObject);
			}
		}
	}

	/// <summary>
	/// Shows again the NPCs HideNpc hid; those destroyed meanwhile are skipped.
	/// </summary>
	public void ShowNpc()
	{
		foreach (GameObject npc in hiddenNpcs)
		{
			if (npc != null)
			{
				npc.SetActive(true);
			}
		}
		hiddenNpcs.Clear();
	}
}
