using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the bundles WwwLoaderManager has loaded, by bundle name (text.data, tutorial, ...), for
/// every manager to read until RemoveAllData unloads them.
/// </summary>
public class WwwDataManager
{
    public static readonly WwwDataManager instance = new WwwDataManager();

    private Dictionary<string, WwwData> dataList = new Dictionary<string, WwwData>();

    public void AddData(WwwData data)
    {
        dataList[data.assetName] = data;
    }

    public bool ExistsData(string assetName)
    {
        return dataList.ContainsKey(assetName);
    }

    /// <summary>
    /// Returns null when no bundle of that name is loaded.
    /// </summary>
    public AssetBundle GetDataAssetBundle(string assetName)
    {
        WwwData data;
        if (dataList.TryGetValue(assetName, out data))
        {
            return data.www.assetBundle;
        }
        return null;
    }

    /// <summary>
    /// Unloads every bundle (objects already taken from them stay) so that they can be loaded again.
    /// </summary>
    public void RemoveAllData()
    {
        foreach (WwwData data in dataList.Values)
        {
            if (data.www.assetBundle != null)
            {
                data.www.assetBundle.Unload(false);
            }
            data.www.Dispose();
        }
        dataList.Clear();
    }

    /// <summary>
    /// Objects from a bundle carry their shaders only by name; each material under go is given
    /// the shader of that name that this build has.
    /// </summary>
    public static void LinkShader(GameObject go)
    {
        foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>())
        {
            Material material = renderer.material;
            if (material != null && material.shader != null)
            {
                Shader shader = Shader.Find(material.shader.name);
                if (shader != null)
                {
                    material.shader = shader;
                }
            }
        }
    }
}
