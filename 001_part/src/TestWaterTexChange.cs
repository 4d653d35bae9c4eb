/*
 * Cycles the MeshRenderer's main texture through Textures, one entry per frame, wrapping back to
 * the first after the last.
 */
using UnityEngine;

public class TestWaterTexChange : MonoBehaviour
{

    public Texture2D[] Textures = new Texture2D[32];
    private int i = 0;
    void Start()
    {

    }

    void Update()
    {
        MeshRenderer mr = GetComponent<MeshRenderer>();
        if (i >= Textures.Length)
        {
            i = 0;
        }
        mr.material.mainTexture = Textures[i++];
    }
}
