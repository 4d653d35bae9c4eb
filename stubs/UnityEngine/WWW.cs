// Stand-in for the Unity engine (not rebuilt): WWW, asset bundles and the Android bridge — they fetch, load and
// call nothing: a download is done at once, and an asset asked of a bundle is a blank placeholder of its type, unless
// the host gave it with Engine.SetResource("<bundle file>/<asset name>", asset) (the bundle file is the last part of
// the URL, e.g. "zhujue_nan_lian.unity3d/rendererobject").
using System;

namespace UnityEngine
{
	public class WWW
	{
		public WWW(string url) { this.url = url; }

		public string url { get; }
		public AssetBundle assetBundle { get { return new AssetBundle { name = url ?? "" }; } }
	}

	public class AssetBundle : Object
	{
		internal AssetBundle() { }

		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			Object given;
			string file = this.name.Substring(this.name.LastIndexOf('/') + 1);
			if (Engine.resources.TryGetValue(file + "/" + name, out given) && given && type.IsInstanceOfType(given))
				return new AssetBundleRequest(given);
			return new AssetBundleRequest(Resources.Placeholder(name, type));
		}

		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal AssetBundleRequest(Object asset) { this.asset = asset; }

		public Object asset { get; }
	}

	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public void Call(string methodName, params object[] args) { }

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (typeof(FieldType) == typeof(AndroidJavaObject)) return (FieldType)(object)new AndroidJavaObject(fieldName);
			return default(FieldType);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
