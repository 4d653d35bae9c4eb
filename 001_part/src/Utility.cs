using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

/// <summary>
/// Shared helpers.
/// </summary>
public class Utility
{
    /// <summary>
    /// Reads the JSON files the tools export under Resources (maps, queues, prize tables): one
    /// object whose keys are row numbers or ids.
    /// </summary>
    public class readJson
    {
        private static readJson singleton;

        public static readJson GetSingleton()
        {
            if (singleton == null)
            {
                singleton = new readJson();
            }
            return singleton;
        }

        /// <summary>
        /// The file's top-level entries in file order; each value is a JsonArray or a JsonObject as
        /// the file holds it. A missing or empty file gives an empty array.
        /// </summary>
        public KeyValuePair<string, object>[] ReadJson(string InPath)
        {
            TextAsset text = Resources.Load(InPath) as TextAsset;
            if (text == null || string.IsNullOrEmpty(text.text))
            {
                Debuger.LogError("读取json失败:" + InPath);
                return new KeyValuePair<string, object>[0];
            }
            JsonObject root = SimpleJson.SimpleJson.DeserializeObject(text.text) as JsonObject;
            if (root == null)
            {
                Debuger.LogError("json格式不对:" + InPath);
                return new KeyValuePair<string, object>[0];
            }
            return new List<KeyValuePair<string, object>>(root).ToArray();
        }
    }
}
