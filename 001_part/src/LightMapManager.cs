using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the lightmaps of the restaurant on show. A restaurant scene (restaurant id and level)
/// comes with its baked lightmaps under Resources/LightMap/&lt;restaurantId&gt;_&lt;level&gt;; the
/// kitchen (type 3), counter (type 4) and wall (type 6) can be swapped in decorate mode, and each
/// model brings its own lightmaps for the slots its renderers use, under
/// LightMap/&lt;restaurantId&gt;_&lt;level&gt;/&lt;templateId&gt;/&lt;slot&gt;.
/// </summary>
public class LightMapManager : MonoBehaviour
{
	public static LightMapManager singleton;

	/// <summary>
	/// The lightmap in each slot (a renderer's lightmapIndex).
	/// </summary>
	public Dictionary<int, Texture> lightmaps = new Dictionary<int, Texture>();

	/// <summary>
	/// The slots each swappable type's model uses (3 kitchen, 4 counter, 6 wall), as the last swap
	/// in that restaurant scene found them, by scene path and type.
	/// </summary>
	private Dictionary<string, int[]> typeSlots = new Dictionary<string, int[]>();

	public int restaurantId;
	public int levelNum;

	void Awake()
	{
		singleton = this;
	}

	/// <summary>
	/// The scene's lightmap folder; before any load it is that of the restaurant on show.
	/// </summary>
	private string ScenePath
	{
		get
		{
			if (restaurantId == 0 && raltavioDrawGameObject.Singleton != null && raltavioDrawGameObject.Singleton.CurrentRestaurant != null)
			{
				restaurantId = raltavioDrawGameObject.Singleton.CurrentRestaurant.RestaurantID;
				levelNum = raltavioDrawGameObject.Singleton.CurrentRestaurant.LevelNum;
			}
			return "LightMap/" + restaurantId + "_" + levelNum;
		}
	}

	/// <summary>
	/// Loads the lightmaps of restaurant InRestaurantId at level InLevel (when it is drawn, visited
	/// or comes back into view), then those of its kitchen, counter and wall.
	/// </summary>
	public void LoadLightMapFromResource(int InRestaurantId, int InLevel, int InKitchenId, int InCashierId, int InWallId)
	{
		restaurantId = InRestaurantId;
		levelNum = InLevel;
		lightmaps.Clear();
		Texture[] maps = Resources.LoadAll<Texture>(ScenePath);
		for (int i = 0; i < maps.Length; i++)
		{
			lightmaps[i] = maps[i];
		}
		ChangeOtherLightmap(InKitchenId, InCashierId, InWallId);
	}

	/// <summary>
	/// A model of type InType (template InTempId) was put in: the slots its renderers use
	/// (InSlots) take its lightmaps.
	/// </summary>
	public void ChangeLightmapByIndex(int InType, int InTempId, int[] InSlots)
	{
		if (InSlots == null)
		{
			return;
		}
		typeSlots[ScenePath + "#" + InType] = InSlots;
		foreach (int slot in InSlots)
		{
			if (slot < 0)
			{
				// The renderer is not lightmapped.
				continue;
			}
			Texture map = Resources.Load<Texture>(ScenePath + "/" + InTempId + "/" + slot);
			if (map != null)
			{
				lightmaps[slot] = map;
			}
			else
			{
				Debuger.LogError("加载光照贴图失败:" + ScenePath + "/" + InTempId + "/" + slot);
			}
		}
	}

	/// <summary>
	/// Lights the kitchen, counter and wall for the given templates again (leaving decorate mode
	/// without keeping the swaps, or after loading the scene), in the slots their models were
	/// found to use.
	/// </summary>
	public void ChangeOtherLightmap(int InKitchenId, int InCashierId, int InWallId)
	{
		Relight(3, InKitchenId);
		Relight(4, InCashierId);
		Relight(6, InWallId);
	}

	private void Relight(int InType, int InTempId)
	{
		int[] slots;
		if (InTempId == 0 || !typeSlots.TryGetValue(ScenePath + "#" + InType, out slots))
		{
			return;
		}
		ChangeLightmapByIndex(InType, InTempId, slots);
	}
}
