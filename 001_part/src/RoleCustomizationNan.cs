/*
 * Builds a player character by merging separately downloaded part meshes onto one skinned base
 * model. Awake fills the hair, lian and body bundle-name lists. The Start coroutine prefixes those
 * names with charactorName, downloads the base bundle and every part bundle, caches each WWW in
 * wwws and each part material in maters, and then sets flag. LoadFBX instantiates the base model,
 * places it according to its type, and calls tt. tt pulls one hair part, the first lian part and
 * one body part out of the cached bundles, and TT merges their meshes, materials and bones onto
 * the base's SkinnedMeshRenderer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class RoleCustomizationNan : MonoBehaviour
{
    public static RoleCustomizationNan instance;
    public string charactorName;
    public GameObject targetUI;
    public GameObject targetLevle;
    public GameObject visiteRole;
    /// <summary>
    /// Sized to three in Start and filled by tt in the order hair, lian, body, so tt can't run
    /// before Start has reached that point.
    /// </summary>
    SkinnedMeshRenderer[] parts;
    public string[] hair;
    public string[] lian;
    public string[] body;
    /// <summary>
    /// These hold bare names after Awake and full bundle names after Start; hairBundle and
    /// bodyBundle indices are the head and mold IDs passed to LoadFBX.
    /// </summary>
    public List<string> hairBundle;
    public List<string> lianBundle;
    public List<string> bodyBundle;
    /// <summary>
    /// Head and mold indices last used by LoadFBX, after its range check.
    /// </summary>
    public int k = 0;
    public int q = 0;
    WWW www;
    WWW wwwTemp;
    WWW wwwi;
    AssetBundleRequest abr2;
    AssetBundleRequest boneNameRequest;
    AssetBundleRequest materialRequest;
    // The bone names of each part, keyed by the part name.
    Dictionary<string, List<string>> partBones = new Dictionary<string, List<string>>();
    /// <summary>
    /// Bundle keys and material keys for the three parts in tt; both hold the same strings because
    /// Start stores each material under its bundle name.
    /// </summary>
    List<string> currentB = new List<string>();
    List<string> currentM = new List<string>();
    /// <summary>
    /// Downloaded part bundles keyed by full bundle name; filled once by Start and read by tt.
    /// </summary>
    Dictionary<string, WWW> wwws = new Dictionary<string, WWW>();
    Dictionary<string, Material> maters = new Dictionary<string, Material>();
    /// <summary>
    /// Rebuilt by TT on each call: each part name maps to a one-entry dictionary holding that
    /// part's renderer under the same name.
    /// </summary>
    Dictionary<string, Dictionary<string, SkinnedMeshRenderer>> data = new Dictionary<string, Dictionary<string, SkinnedMeshRenderer>>();
    /// <summary>
    /// Set true only after Start has downloaded every bundle; LoadFBX depends on this, since tt's
    /// dictionary lookups throw on a missing key.
    /// </summary>
    public bool flag;

    void Awake()
    {
        hairBundle = new List<string>()
        {
            "toufa", "toufa001", "toufa002", "toufa003", "toufa004"
        };
        lianBundle = new List<string>()
        {
            "lian"
        };
        bodyBundle = new List<string>()
        {
            "shenti", "shenti01", "shenti02", "shenti03", "shenti04", "shenti05"
        };
        // Only the first instance to run Awake becomes instance; later ones leave it unchanged.
        if (instance == null)
        {
            instance = this;
        }
    }

    IEnumerator Start()
    {
        // 使用AssetBundle中的资源
        charactorName = "zhujue_nan_";

        // After this loop each entry is charactorName followed by the original name; that string
        // is both the bundle file name and the material asset name.
        for (int i = 0; i < hairBundle.Count; ++i)
        {
            hairBundle[i] = charactorName + hairBundle[i];
        }
        for (int i = 0; i < lianBundle.Count; ++i)
        {
            lianBundle[i] = charactorName + lianBundle[i];
        }
        for (int i = 0; i < bodyBundle.Count; ++i)
        {
            bodyBundle[i] = charactorName + bodyBundle[i];
        }
        // The arrays copy the prefixed names, so hair[i] equals hairBundle[i] and one string keys
        // both wwws and maters.
        hair = hairBundle.ToArray();
        lian = lianBundle.ToArray();
        body = bodyBundle.ToArray();
        parts = new SkinnedMeshRenderer[3];
        // The base bundle holds the characterbase model used by LoadFBX; the null check keeps it
        // from being downloaded twice.
        if (null == www)
        {
            // WWW中的url必须是file://开头
            www = new WWW(AssetbundleBaseURL + charactorName + "characterbase.unity3d");
            yield return www;
        }

        // Only the first lian entry is loaded, since tt always uses lianBundle[0]. Each download
        // is awaited before the next starts, so bundles arrive one at a time.
        if (!wwws.ContainsKey(lianBundle[0]))
        {
            wwwTemp = new WWW(AssetbundleBaseURL + lianBundle[0] + ".unity3d");
            yield return wwwTemp;
            wwws.Add(lianBundle[0], wwwTemp);
            // The material asset is looked up under the same name as its bundle.
            materialRequest = wwwTemp.assetBundle.LoadAsync(lian[0], typeof(Material));
            maters.Add(lian[0], materialRequest.asset as Material);
        }
        for (int i = 0; i < hairBundle.Count; ++i)
        {
            if (!wwws.ContainsKey(hairBundle[i]))
            {
                wwwTemp = new WWW(AssetbundleBaseURL + hairBundle[i] + ".unity3d");
                yield return wwwTemp;
                wwws.Add(hairBundle[i], wwwTemp);
                materialRequest = wwwTemp.assetBundle.LoadAsync(hair[i], typeof(Material));
                maters.Add(hair[i], materialRequest.asset as Material);
            }
        }
        for (int i = 0; i < bodyBundle.Count; ++i)
        {
            if (!wwws.ContainsKey(bodyBundle[i]))
            {
                wwwTemp = new WWW(AssetbundleBaseURL + bodyBundle[i] + ".unity3d");
                yield return wwwTemp;
                materialRequest = wwwTemp.assetBundle.LoadAsync(body[i], typeof(Material));
                wwws.Add(bodyBundle[i], wwwTemp);
                maters.Add(body[i], materialRequest.asset as Material);
            }
        }
        flag = true;
    }


    /// <summary>
    /// A type of "targetUI" parents the model under the TranslateTo2D singleton, "targetLevel"
    /// parents it under parent or this object, and any other value builds a visiting role with a
    /// ChopSticks prop. The new object is stored in the matching field, replacing any earlier one.
    /// </summary>
    public GameObject LoadFBX(string type, int headID, int moldID, Transform parent = null)
    {
        k = headID;
        q = moldID;
        // Out-of-range IDs reset both indices: with six body bundles, headID 2 and moldID 9 give k
        // = 0 and q = 0, so the valid head choice is dropped too.
        if (bodyBundle.Count <= moldID || hairBundle.Count <= headID)
        {
            k = 0;
            q = 0;
        }
        var assetBundle = www.assetBundle;
        // Each call instantiates a fresh copy of the base model from the base bundle.
        var req = assetBundle.LoadAsync("characterbase", typeof(GameObject));
        GameObject obj = null;
        if (null != req.asset)
        {
            obj = Instantiate(req.asset) as GameObject;
        }
        else
        {
            Debuger.LogError("assetbundle is null");
        }
        if (type == "targetUI")
        {
            targetUI = obj;
            if (null == targetUI) { targetUI = Instantiate(req.asset) as GameObject; }
            targetUI.transform.parent = TranslateTo2D.GetSinglenton().transform;
            targetUI.transform.localPosition = Vector3.zero;
            targetUI.transform.localScale = Vector3.one;
            //加载动画组件的AnimatorController
            targetUI.transform.forward = -Vector3.forward;
            RuntimeAnimatorController runtimeController=Resources.Load<RuntimeAnimatorController>("Role/RoleAnimator");
            targetUI.GetComponent<Animator>().runtimeAnimatorController =runtimeController;
            tt(targetUI, hairBundle[k], bodyBundle[q]);
            return targetUI;
        }
        else if (type == "targetLevel")
        {
            targetLevle = obj;
            if (null == targetLevle) { targetLevle = Instantiate(req.asset) as GameObject; }
            // With no parent given, the model is attached to this component's transform.
            targetLevle.transform.parent = parent == null ? transform : parent;
            targetLevle.transform.localPosition = Vector3.zero;
            targetLevle.transform.localScale = Vector3.one;
            //加载动画组件的AnimatorController
            targetLevle.transform.forward = -Vector3.forward;
            RuntimeAnimatorController runtimeController = Resources.Load<RuntimeAnimatorController>("Role/RoleAnimator");
            targetLevle.GetComponent<Animator>().runtimeAnimatorController = runtimeController;
            tt(targetLevle, hairBundle[k], bodyBundle[q]);
            return targetLevle;
        }
        else
        {
            visiteRole = obj;
            if (null == visiteRole) { visiteRole = Instantiate(req.asset) as GameObject; }
            visiteRole.transform.parent = parent == null ? transform : parent;
            visiteRole.transform.localPosition = Vector3.zero;
            visiteRole.transform.localScale = Vector3.one;
            //加载动画组件的AnimatorController
            visiteRole.transform.forward = -Vector3.forward;
            RuntimeAnimatorController runtimeController = Resources.Load<RuntimeAnimatorController>("Role/RoleAnimator");
            visiteRole.GetComponent<Animator>().runtimeAnimatorController = runtimeController;
             GameObject obj1=Instantiate(Resources.Load("Role/ChopSticks")) as GameObject;
            // The prop hangs on the base model's Bip01/Bip01_Prop1 bone, with its local transform
            // zeroed so it follows that bone exactly.
            obj1.transform.parent = visiteRole.transform.Find("Bip01/Bip01_Prop1");
            obj1.transform.localPosition = Vector3.zero;
            obj1.transform.localRotation = Quaternion.identity;
            obj1.transform.localScale = Vector3.one;
            obj1.name = "ChopSticks";
            tt(visiteRole, hairBundle[k], bodyBundle[q]);
            return visiteRole;
        }

    }

    /// <summary>
    /// paras[0] is the hair bundle name and paras[1] the body bundle name; any further entries are
    /// ignored. Both must already be keys in wwws and maters.
    /// </summary>
    public void tt(GameObject target, params string[] paras)
    {
        partBones.Clear();
        currentB.Clear();
        // The order hair, lian, body fixes each part's index in parts, and with it the submesh and
        // material order of the merged mesh.
        currentB.Add(paras[0]);
        currentB.Add(lianBundle[0]);
        currentB.Add(paras[1]);
        currentM.Clear();
        currentM.Add(paras[0]);
        currentM.Add(lianBundle[0]);
        currentM.Add(paras[1]);
        for (int i = 0; i < currentB.Count; ++i)
        {
            wwwi = wwws[currentB[i]];
            var assetBundlei = wwwi.assetBundle;
            // Every part bundle holds a rendererobject prefab with a SkinnedMeshRenderer and a
            // bonenames StringHolder listing that mesh's bones.
            abr2 = assetBundlei.LoadAsync("rendererobject", typeof(GameObject));
            GameObject go2 = (GameObject)Instantiate(abr2.asset);
            SkinnedMeshRenderer smr2 = (SkinnedMeshRenderer)go2.renderer;
            go2.renderer.material = maters[currentM[i]];
            parts[i] = smr2;
            // Renaming the renderer renames its GameObject, and TT uses that name as the part's
            // key in data and partBones.
            parts[i].name = currentB[i];
            boneNameRequest = assetBundlei.LoadAsync("bonenames", typeof(StringHolder));
            StringHolder holder = boneNameRequest.asset as StringHolder;
            // Assigning by key replaces any earlier list for this part name.
            partBones[currentB[i]] = new List<string>(holder.content);
        }
        TT(target);
    }
    // 得到base对象的路径，在模型加载时候调用
    public static string AssetbundleBaseURL
    {
        get { return Application.platform == RuntimePlatform.Android ? "jar:file://" + Application.dataPath + "!/assets/" : "file://" + Application.streamingAssetsPath + "/"; }
    }


    /// <summary>
    /// Merges the three renderers in parts into the SkinnedMeshRenderer on target's root, which the
    /// base model must carry, and destroys the temporary part objects.
    /// </summary>
    private void TT(GameObject target)
    {
        data.Clear();
        foreach (SkinnedMeshRenderer smr in parts)
        {
            string key = smr.name;
            // A repeated part name keeps only its first renderer.
            if (!data.ContainsKey(key))
            {
                data.Add(key, new Dictionary<string, SkinnedMeshRenderer>());
                data[key].Add(key, smr);
            }
        }
        SkinnedMeshRenderer target_smr = target.gameObject.GetComponent<SkinnedMeshRenderer>();

        Transform[] ts = target.GetComponentsInChildren<Transform>();
        List<CombineInstance> combineInstances = new List<CombineInstance>();
        List<Material> finalMaterials = new List<Material>();
        List<Transform> finalBones = new List<Transform>();
        foreach (KeyValuePair<string, Dictionary<string, SkinnedMeshRenderer>> kv in data)
        {
            SkinnedMeshRenderer smr = new SkinnedMeshRenderer();
            // Part names contain no '.', so tempName is the whole key and is found in one of the
            // bundle lists.
            string[] temp = kv.Key.Split('.');
            string tempName = temp[0];
            if (hairBundle.Contains(tempName) || lianBundle.Contains(tempName) || bodyBundle.Contains(tempName))
            {
                smr = kv.Value[tempName];
                smr.renderer.material.shader = Shader.Find("Mobile/Unlit (Supports Lightmap)");   //虽然此处把每个部件的材质都赋值了，但最后还是变成一个
            }

            CombineInstance ci = new CombineInstance();
            ci.mesh = smr.sharedMesh;
            combineInstances.Add(ci);
            finalMaterials.AddRange(smr.materials);

            // Each part adds its own bones, so finalBones lines up with the combined bind poses.
            foreach (string tempBoneName in partBones[kv.Key])
            {
                // Bones are matched by name with a linear search of target's whole hierarchy, and
                // the first Transform with that name is used.
                foreach (Transform t in ts)
                {
                    if (t.name == tempBoneName)
                    {
                        finalBones.Add(t);
                        break;
                    }
                }
            }
            // Destroy takes effect at the end of the frame, so only the temporary part object
            // goes, not the mesh already queued in combineInstances.
            Destroy(smr.gameObject);
        }
        target_smr.sharedMesh = new Mesh();
        // mergeSubMeshes false keeps one submesh per part, so finalMaterials lines up with the
        // submeshes; useMatrices false copies the vertices unchanged. A new Mesh is created on
        // every call.
        target_smr.sharedMesh.CombineMeshes(combineInstances.ToArray(), false, false);
        target_smr.bones = finalBones.ToArray();
        target_smr.materials = finalMaterials.ToArray();
    }



    /// <summary>
    /// 释放内存
    /// </summary>
    public void UnLoadAssetBundle()
    {
        // Unload(false) drops bundle data but keeps assets already loaded from it, such as the
        // cached materials and the built characters. The WWW objects stay in wwws afterward.
        www.assetBundle.Unload(false);
        wwwTemp.assetBundle.Unload(false);
        foreach (KeyValuePair<string, WWW> pair in wwws)
        {
            pair.Value.assetBundle.Unload(false);
        }
    }
}
