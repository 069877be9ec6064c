/*
 * Operation types for loading from asset bundles that a coroutine can yield on. The base class is
 * an IEnumerator whose MoveNext returns true until IsDone, so Unity keeps waiting frame by frame.
 * The simulation variants hold no request and report done at once; the asset variant hands back an
 * object given at construction. The manifest operation builds on a full asset load and, once its
 * request finishes, stores the manifest on AssetBundleManager.
 */
using UnityEngine;
using System.Collections;

public abstract class AssetBundleLoadOperation : IEnumerator
{
    public object Current
    {
        get
        {
            return null;
        }
    }
    /// <summary>
    /// Yielding this object resumes the coroutine only after IsDone turns true.
    /// </summary>
    public bool MoveNext()
    {
        return !IsDone();
    }

    public void Reset()
    {
    }
    
    abstract public bool Update();

    abstract public bool IsDone();
}

public class AssetBundleLoadLevelSimulationOperation : AssetBundleLoadOperation
{

    public AssetBundleLoadLevelSimulationOperation()
    {
    }

    public override bool Update()
    {
        return false;
    }

    public override bool IsDone()
    {
        return true;
    }
}

public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
{
    public abstract T GetAsset<T>() where T : UnityEngine.Object;
}

public class AssetBundleLoadAssetOperationSimulation : AssetBundleLoadAssetOperation
{
    private UnityEngine.Object m_SimulatedObject;

    public AssetBundleLoadAssetOperationSimulation(UnityEngine.Object simulatedObject)
    {
        m_SimulatedObject = simulatedObject;
    }

    /// <summary>
    /// Uses as, so a stored object of another type gives null.
    /// </summary>
    public override T GetAsset<T>()
    {
        return m_SimulatedObject as T;
    }

    public override bool Update()
    {
        return false;
    }

    public override bool IsDone()
    {
        return true;
    }
}

public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
{
    public AssetBundleLoadManifestOperation(string bundleName, string assetName, System.Type type)
        : base(bundleName, assetName, type)
    {
    }

    public override bool Update()
    {
        base.Update();
        // Returns true while the request is pending and false once the manifest has been stored.
        if (m_Request != null && m_Request.isDone)
        {
            AssetBundleManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
            return false;
        }
        else
            return true;
    }
}
