using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stage for the 2D portraits in the panels: the model put under this object (the player's
/// own role, a friend's role or an NPC) is what the stage's camera films for the panel showing it.
/// One model stands on the stage at a time; the player's role and the NPCs are kept, hidden, for
/// the next time. Role models come from the role builders (RoleCustomizationNan for sex 1,
/// RoleCustomizationNv otherwise) once they have loaded their parts; NPCs from
/// Resources/Role/NPC/&lt;npcId&gt;.
/// </summary>
public class TranslateTo2D : MonoBehaviour
{
	private static TranslateTo2D singleton;

	private GameObject selfRole;
	private string selfRoleLook;
	private GameObject otherRole;
	private Dictionary<string, GameObject> npcs = new Dictionary<string, GameObject>();

	/// <summary>
	/// The stage; made when the scene has none.
	/// </summary>
	public static TranslateTo2D GetSinglenton()
	{
		if (singleton == null)
		{
			singleton = new GameObject("TranslateTo2D").AddComponent<TranslateTo2D>();
		}
		return singleton;
	}

	void Awake()
	{
		singleton = this;
	}

	/// <summary>
	/// Puts the player's own role on the stage for InPanel; it is built again only when the
	/// player's looks changed.
	/// </summary>
	public void LoadSelfRole(GameObject InPanel)
	{
		raltavioGameObjectPlayer player = raltavioGameGlobal.Singleton.Player;
		if (player == null)
		{
			return;
		}
		string look = player.SexID + "_" + player.HeadModeID + "_" + player.ModeID;
		if (selfRole == null || selfRoleLook != look)
		{
			if (selfRole != null)
			{
				Destroy(selfRole);
			}
			selfRole = BuildRole(player.SexID, player.HeadModeID, player.ModeID);
			selfRoleLook = selfRole != null ? look : null;
		}
		Show(selfRole);
	}

	/// <summary>
	/// Puts NPC InNpcId (1 the shopkeeper and the old farmer) on the stage for InPanel.
	/// </summary>
	public void LoadNPCItem(string InNpcId, GameObject InPanel)
	{
		GameObject npc;
		if (!npcs.TryGetValue(InNpcId, out npc) || npc == null)
		{
			Object prefab = Resources.Load("Role/NPC/" + InNpcId);
			npc = prefab != null ? Instantiate(prefab) as GameObject : null;
			if (npc == null)
			{
				Debuger.LogError("加载NPC模型失败:Role/NPC/" + InNpcId);
				return;
			}
			npc.name = "NPC_" + InNpcId;
			Place(npc);
			npcs[InNpcId] = npc;
		}
		Show(npc);
	}

	/// <summary>
	/// Puts another player's role (a friend's) on the stage for InPanel, waiting first for the role
	/// builder to have loaded its parts. Run as a coroutine.
	/// </summary>
	public IEnumerator LoadRoleModel(GameObject InPanel, int InSex, int InHeadId, int InBodyId)
	{
		while (!BuilderReady(InSex))
		{
			if (Builder(InSex) == null)
			{
				Debuger.LogError("没有角色生成器");
				yield break;
			}
			yield return null;
		}
		if (otherRole != null)
		{
			Destroy(otherRole);
		}
		otherRole = BuildRole(InSex, InHeadId, InBodyId);
		Show(otherRole);
	}

	private MonoBehaviour Builder(int InSex)
	{
		return InSex == 1 ? (MonoBehaviour)RoleCustomizationNan.instance : (MonoBehaviour)RoleCustomizationNv.instance;
	}

	private bool BuilderReady(int InSex)
	{
		return InSex == 1
			? RoleCustomizationNan.instance != null && RoleCustomizationNan.instance.flag
			: RoleCustomizationNv.instance != null && RoleCustomizationNv.instance.flag;
	}

	/// <summary>
	/// A role model under the stage ("targetUI" puts it there), or null while the builder is not
	/// ready.
	/// </summary>
	private GameObject BuildRole(int InSex, int InHeadId, int InBodyId)
	{
		if (!BuilderReady(InSex))
		{
			Debuger.LogError("角色模型还没加载完");
			return null;
		}
		GameObject role = InSex == 1
			? RoleCustomizationNan.instance.LoadFBX("targetUI", InHeadId, InBodyId)
			: RoleCustomizationNv.instance.LoadFBX("targetUI", InHeadId, InBodyId);
		if (role != null)
		{
			Place(role);
		}
		return role;
	}

	private void Place(GameObject InModel)
	{
		InModel.transform.parent = transform;
		InModel.transform.localPosition = Vector3.zero;
		InModel.transform.localScale = Vector3.one;
		InModel.transform.forward = -Vector3.forward;
	}

	private void Show(GameObject InModel)
	{
		foreach (Transform t in transform)
		{
			if (InModel == null || t != InModel.transform)
			{
				t.gameObject.SetActive(false);
			}
		}
		if (InModel != null)
		{
			InModel.SetActive(true);
		}
	}
}
