using UnityEngine;

public class ScreenEffect : MonoBehaviour
{
    public Shader screenEffect;
    public Material mat;
    public bool effectOn = true;

    // Use this for initialization
    void Start()
    {
        screenEffect = Shader.Find("Hidden/ScreenEffect");
        if (screenEffect != null)
        {
            // The material is built only when the shader was found; OnRenderImage relies on
            // effectOn being cleared on every path that leaves mat unset.
            mat = new Material(screenEffect);
            mat.hideFlags = HideFlags.HideAndDontSave;
        }
        else
        {
            Debuger.LogError("找不到名为'Hidden/ScreenEffect' 的Shader!");
            effectOn = false;
            return;
        }

        // An unsupported shader still yields a material, but the effect is switched off so Blit is
        // never run with that material.
        if (screenEffect.isSupported == false)
        {
            effectOn = false;
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination) 
    {
        // With the effect off the scene is copied to the destination unchanged.
        if (effectOn == false)
        {
            Graphics.Blit(source, destination);
            return;
        }
        Graphics.Blit(source, destination, mat);
    }
}
