using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks the piece picked in decorate mode (kitchen, counter, wall, billboard ...): while this
/// component is on it, every material of its renderers and its children's is drawn with the
/// highlight shader. Removing the component gives the materials their own shaders back.
/// </summary>
public class HightLightObject : MonoBehaviour
{
	public string highLightShader = "HighLight/Outline";

	private List<Material> materials = new List<Material>();
	private List<Shader> oldShaders = new List<Shader>();

	void OnEnable()
	{
		Shader shader = Shader.Find(highLightShader);
		if (shader == null)
		{
			Debuger.LogError("找不到高亮shader:" + highLightShader);
			return;
		}
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			foreach (Material m in r.materials)
			{
				if (m == null || materials.Contains(m))
				{
					continue;
				}
				materials.Add(m);
				oldShaders.Add(m.shader);
				m.shader = shader;
			}
		}
	}

	void OnDisable()
	{
		for (int i = 0; i < materials.Count; i++)
		{
			if (materials[i] != null)
			{
				materials[i].shader = oldShaders[i];
			}
		}
		materials.Clear();
		oldShaders.Clear();
	}
}
