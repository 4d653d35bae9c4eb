using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Builds the female character on a skeleton from the base bundle, then skins the hair, face and
/// body parts onto it as one combined mesh. Bundles and materials are kept in the dictionaries
/// below for this component's lifetime, so later builds download nothing.
/// </summary>
public class RoleCustomizationNv : MonoBehaviour {
	
	public  static RoleCustomizationNv instance;
	public string charactorName;
	
	//record the currently instantiated model
	public GameObject targetUI;
	public GameObject targetLevle;
	public GameObject visiteRole;
	//record the instantiated parts in a character, such as face ,body and hair
	private SkinnedMeshRenderer[] parts;
	
	//record the hair texture resources
	
	public string[] hair;
	
	//record the face texture resources
	
	public string[] lian;
	
	//record the body texture resources
	
	public string[] body;
	
	public List<string> hairBundle;
	
	public List<string> lianBundle;
	
	public List<string> bodyBundle;
	
	//record the bone names of each part, keyed by the part name
	Dictionary<string, List<string>> partBones = new Dictionary<string, List<string>>();
	
	//record texture names of the current resources
	
	List<string> currentB = new List<string>();
	
	//record material names of the current resources
	
	List<string> currentM = new List<string>();
	
	//culture the wwws untill the scene is destroyed,firquent loading is so slowly
	
	Dictionary<string, WWW> wwws = new Dictionary<string, WWW>();
	
	//culture the texture untill the scene is destroyed
	
	Dictionary<string, Material> maters = new Dictionary<string, Material>();
	
	//compare for the team at last
	
	Dictionary<string, Dictionary<string, SkinnedMeshRenderer>> data = new Dictionary<string, Dictionary<string, SkinnedMeshRenderer>>();
	
	/// <summary>
	/// Root that every bundle URL is built on. On Android the bundles are read from inside the
	/// package through a jar:file URL; elsewhere they are read from the streaming assets folder.
	/// </summary>
	public static string AssetbundleBaseURL
	{
		
		get
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				return "jar:file://" + Application.dataPath + "!/assets/";
			}
			return "file://" + Application.streamingAssetsPath + "/";
		}
		
	}
	
	void Awake()
	{
		// These are name suffixes only. Start prefixes each with charactorName, so "toufa001"
		// becomes "zhujue_nv_toufa001".
		hairBundle= new List<string>{"toufa", "toufa001","toufa002","toufa003","toufa004"};
		lianBundle= new List<string>{"lian"};
		bodyBundle= new List<string>{"shenti","shenti01","shenti02","shenti03","shenti04","shenti05" };
		
		// The first instance to wake keeps the static reference; later instances leave it
		// unchanged.
		if(instance == null)
		{
			instance = this;
		}
	}
	
	// Use this for initialization
	
	IEnumerator Start () 
	{
		//when specify the bundle name ,you should use lowercase letters instead of up case
		charactorName ="zhujue_nv_";

		// The prefix is applied in place, so running these loops again would double it.
		for(int i = 0 ; i< hairBundle.Count ; i ++)
		{
			hairBundle[i] = charactorName + hairBundle[i];
		}
		for(int i = 0 ; i< lianBundle.Count ; i ++)
		{
			lianBundle[i] = charactorName + lianBundle[i];
		}
		for(int i = 0 ; i< bodyBundle.Count ; i ++)
		{
			bodyBundle[i] = charactorName + bodyBundle[i];
		}
		
		// The arrays copy the prefixed names. Each bundle's material asset uses the same name as
		// its bundle, so hair[i] is both the material key and hairBundle[i].
		hair = hairBundle.ToArray();
		
		lian = lianBundle.ToArray();
		
		body = bodyBundle.ToArray();
		
		//初始化3个模型的空间
		this.parts = new SkinnedMeshRenderer[3];
		
		// The base skeleton bundle is downloaded only once; LoadFBX instantiates "characterbase"
		// from it.
		if(www == null)
		{
			www = new WWW( AssetbundleBaseURL + charactorName + "characterbase.unity3d");
			yield return www;
		}
		
		// Bundles are keyed by bundle name in wwws, and their materials by the same name in
		// maters. tt looks both up with that key.
		if(!wwws.ContainsKey(lianBundle[0]))
		{
			wwwTemp = new WWW( AssetbundleBaseURL + lianBundle[0] +  ".unity3d");
			
			yield return wwwTemp;
			
			wwws.Add(lianBundle[0],wwwTemp);
			
			//recorde impormaterial
			materialRequest = wwwTemp.assetBundle.LoadAsync(lian[0],typeof(Material));
			
			maters.Add(lian[0],(Material)materialRequest.asset);
		}
		
		// A bundle already in the cache is skipped, so a name that appears twice is downloaded
		// only once.
		for(int i = 0 ; i< hairBundle.Count ; i  ++)
		{
			if(wwws.ContainsKey(hairBundle[i]))
			{
				continue;
			}
			wwwTemp = new WWW( AssetbundleBaseURL + hairBundle[i] +  ".unity3d");
			
			yield return wwwTemp;
			
			wwws.Add(hairBundle[i],wwwTemp);
			
			//recorde impormaterial
			materialRequest = wwwTemp.assetBundle.LoadAsync(hair[i],typeof(Material));
			
			maters.Add(hair[i],(Material)materialRequest.asset);
		}
		
		for(int i = 0 ; i < bodyBundle.Count ; i ++)
		{
			if(wwws.ContainsKey(bodyBundle[i]))
			{
				continue;
			}
			wwwTemp = new WWW( AssetbundleBaseURL + bodyBundle[i] +  ".unity3d");
			
			yield return wwwTemp;
			
			//recorde impormaterial
			materialRequest = wwwTemp.assetBundle.LoadAsync(body[i],typeof(Material));
			
			wwws.Add(bodyBundle[i],wwwTemp);
			
			maters.Add(body[i],(Material)materialRequest.asset);
		}
		// Set only after every bundle and material is cached. LoadFBX and tt need both caches
		// filled.
		flag = true;
	}

	/// <summary>
	/// headID picks the hair and moldID picks the body. The face is always lianBundle[0].
	/// </summary>
	public GameObject LoadFBX(string type,int  headID,int moldID,Transform parent = null)
	{						

		k = headID;
		q = moldID;
		// If either index is not below its list count, both fall back to 0. For example, headID 7
		// with five hair bundles gives hair 0 and body 0.
		if (bodyBundle.Count > moldID && hairBundle.Count > headID)
		{
		}
		else
		{
			k = 0;
			q = 0;
		}
		
		// This needs Start to have finished the base download.
		AssetBundle assetTemp = this.www.assetBundle;
		
		AssetBundleRequest abr2 = assetTemp.LoadAsync("characterbase",typeof(GameObject));
		
		GameObject temp = null;
		if(null != abr2.asset)
		{
			temp = Instantiate(abr2.asset) as GameObject;
		}
		else{
			Debuger.LogError("assetbundle is null");
		}
		
		// The type string picks the slot and the parent: "targetUI" goes under the 2D holder, and
		// "targetLevel" goes under parent or this object. Any other string builds the visiting
		// role.
		if(type == "targetUI")
		{
			this.targetUI = temp;
			if(null == targetUI)
			{
				targetUI = Instantiate(abr2.asset) as GameObject;
			}
			
			//add 
			targetUI.transform.parent = TranslateTo2D.GetSinglenton().transform;
			targetUI.transform.localPosition = Vector3.zero;
			targetUI.transform.localScale = Vector3.one;
			// Facing -Z turns the model toward a camera that looks down +Z.
			targetUI.transform.forward = -Vector3.forward;
			
			RuntimeAnimatorController rac = Resources.Load<RuntimeAnimatorController>("Role/RoleAnimatorNv");
			targetUI.GetComponent<Animator>().runtimeAnimatorController = rac;
			
			// The order matters: tt reads paras[0] as hair and paras[1] as body.
			tt(targetUI,new string[]{hairBundle[k],bodyBundle[q]});
			return targetUI;
		}
		else if (type == "targetLevel")
		{
			this.targetLevle = temp;
			if(null == targetLevle)
			{
				targetLevle = Instantiate(abr2.asset) as GameObject;
			}
			
			targetLevle.transform.parent = parent == null ? transform : parent;
			targetLevle.transform.localPosition = Vector3.zero;
			targetLevle.transform.localScale = Vector3.one;
			targetLevle.transform.forward = -Vector3.forward;
			
			RuntimeAnimatorController rac = Resources.Load<RuntimeAnimatorController>("Role/RoleAnimatorNv");
			targetLevle.GetComponent<Animator>().runtimeAnimatorController = rac;
			
			tt(targetLevle,new string[]{hairBundle[k],bodyBundle[q]});
			return targetLevle;
		}
		else
		{
			this.visiteRole = temp;
			if(null == visiteRole)
			{
				visiteRole = Instantiate(abr2.asset) as GameObject;
			}
			
			visiteRole.transform.parent = parent == null ? transform : parent;
			visiteRole.transform.localPosition = Vector3.zero;
			visiteRole.transform.localScale = Vector3.one;
			visiteRole.transform.forward = -Vector3.forward;
			
			RuntimeAnimatorController rac = Resources.Load<RuntimeAnimatorController>("Role/RoleAnimatorNv");
			visiteRole.GetComponent<Animator>().runtimeAnimatorController = rac;
			
			
			// Only the visiting role gets chopsticks, attached to the Bip01_Prop1 bone with zero
			// offset.
			GameObject ccs = Instantiate(Resources.Load("Role/ChopSticks")) as GameObject;
			ccs.transform.parent = visiteRole.transform.Find("Bip01/Bip01_Prop1");
			ccs.transform.localPosition = Vector3.zero;
			ccs.transform.localRotation = Quaternion.identity;
			ccs.transform.localScale = Vector3.one;
			ccs.name = "ChopSticks";
			
			tt(visiteRole,new string[]{hairBundle[k],bodyBundle[q]});
			return visiteRole;
		}
		
		
	}
	
	/// <summary>
	/// Instantiates the hair, face and body parts for target and gathers their bone names, then
	/// combines them in TT.
	/// </summary>
	public void tt(GameObject target,params string[] paras)
	{
		// Bone names are rebuilt on every call, so only the three current parts contribute.
		partBones.Clear();

		currentB.Clear();
		
		// Slot order is hair, face, body. parts[i], currentB[i] and currentM[i] must stay aligned.
		currentB.Add(paras[0]);
		
		currentB.Add(lianBundle[0]);
		
		currentB.Add(paras[1]);
		
		currentM.Clear();
		
		currentM.Add(paras[0]);
		
		currentM.Add(lianBundle[0]);
		
		currentM.Add(paras[1]);
		
		for(int i = 0 ; i < currentB.Count ; i++)
		{
			wwwi = wwws[currentB[i]];
			
			AssetBundle ab = wwwi.assetBundle;
			
			abr2 = ab.LoadAsync("rendererobject",typeof(GameObject));
			
			GameObject temp = (GameObject)Instantiate(abr2.asset);
			
			SkinnedMeshRenderer smr = (SkinnedMeshRenderer)temp.renderer;
			
			// Material from the Start cache. Its key must match the bundle name exactly.
			temp.renderer.material =  maters[currentM[i]];
			
			parts[i] = smr;
			
			//record their name as original name
			parts[i].name = currentB[i];
			
			//record the bonenames of the specific resources to combine 
			boneNameRequest = ab.LoadAsync("bonenames",typeof(StringHolder));
			
			StringHolder sh = (StringHolder)boneNameRequest.asset;
			
			// Each part's "bonenames" StringHolder holds that part's bones.
			partBones[currentB[i]] = new List<string>(sh.content);
		}
		
		
		// parts must hold all three slots before combining.
		TT(target);
	}
	
	
	/// <summary>
	/// Replaces target's skinned mesh with the hair, face and body parts merged, then deletes the
	/// temporary part objects.
	/// </summary>
	void TT(GameObject target)	
	{
		data.Clear();

		//create a dictionary contained all resources we need to combine 
		foreach(SkinnedMeshRenderer smr in parts)
		{
			// The key is the bundle name set in tt, so duplicate part names are combined once.
			string tempName = smr.name;
			
			//record all gameobjects we need to combine
			if(!data.ContainsKey(tempName))
			{
				data.Add(tempName,new Dictionary<string, SkinnedMeshRenderer>());
				data[tempName].Add(tempName,smr);
			}
		}
		
		
		SkinnedMeshRenderer com = target.gameObject.GetComponent<SkinnedMeshRenderer>();
		
		
		//all transforms of the skeleton
		Transform[] children = target.GetComponentsInChildren<Transform>();
		
		
		List<CombineInstance> combInstances = new List<CombineInstance>();
		
		List<Material> mats = new List<Material>();
		
		List<Transform> bones = new List<Transform>();
		
		//record all the transforms
		
		foreach(KeyValuePair<string,Dictionary<string,SkinnedMeshRenderer>> kvp in data)
		{
			//get the skinnedrenderer and its sharedmesh
			SkinnedMeshRenderer smr = new SkinnedMeshRenderer();
			
			// Text before the first '.'. Names without a dot, like the bundle names, pass through
			// unchanged.
			string realKey = (kvp.Key).Split('.')[0];
			
			if(hairBundle.Contains(realKey) || lianBundle.Contains(realKey) || bodyBundle.Contains(realKey))
			{
				smr = kvp.Value[realKey];

				// A part is only switched to this shader when its name is in one of the three
				// bundle lists.
				smr.material.shader = Shader.Find("Mobile/Unlit (Supports Lightmap)");
			}
			
			// mergeSubMeshes is false, so each part keeps its own submesh. mats must therefore
			// list materials in the same order as combInstances.
			CombineInstance ci = new CombineInstance();
			
			//initialize a new block
			ci.mesh = smr.sharedMesh;
			
			combInstances.Add(ci);
			
			//init all materials available
			mats.AddRange(smr.GetComponent<Renderer>().materials);
			
			//bone holder available transform names
			
			foreach(string boneName in partBones[kvp.Key])
			{
				//search all transforms for the one with the specific name
				
				foreach(Transform tr in children)
				{
					// Bones are matched by exact transform name in the target hierarchy. A name
					// with no match adds no bone.
					if(tr.name == boneName)
					{
						//one transform can only be contained once because bonenames is a set
						bones.Add(tr);
						break;
					}
				}
			}
			
			// The temporary part object is no longer needed once its shared mesh and materials
			// have been read.
			Destroy(smr.gameObject);
		}
		
		//install a new sharedmesh
		com.sharedMesh = new Mesh();
		//combine
		com.sharedMesh.CombineMeshes(combInstances.ToArray(),false,false);
		//record all bones obtained
		com.bones = bones.ToArray();
		//probably material change
		com.GetComponent<Renderer>().materials = mats.ToArray();
	}

	/// <summary>
	/// Hair and body indices actually used by the last LoadFBX, after any fallback to 0.
	/// </summary>
	public int k;
	public int  q ;

	/// <summary>
	/// True once Start has cached every bundle.
	/// </summary>
	public bool flag;
	/// <summary>
	/// Unload(false) frees bundle data but keeps objects already loaded from it. Characters built
	/// earlier keep their meshes and materials.
	/// </summary>
	public void UnLoadAssetBundle()
	{
		//only unload all bundles,memory will be set again the next time loading
		
		//use this,memory will not be unloaded until next time loading
		//if warnning is displayed,you may have to refer the role's rendererobject
		www.assetBundle.Unload(false);
		wwwTemp.assetBundle.Unload(false);
		
		foreach(KeyValuePair<string,WWW> kvp in wwws)
		{
			if(kvp.Value != www || kvp.Value != wwwTemp)
			{
				kvp.Value.assetBundle.Unload(false);
			}
		}
		
	}
	
	
	/// <summary>
	/// Base skeleton bundle.
	/// </summary>
	WWW www;
	
	/// <summary>
	/// The most recently downloaded part bundle. The same object is also kept in wwws.
	/// </summary>
	WWW wwwTemp;
	
	WWW wwwi;
	
	AssetBundleRequest abr2;
	
	
	//should specify which resources should be instantiate
	
	
	AssetBundleRequest boneNameRequest;
	
	AssetBundleRequest materialRequest;
}
