/*
 * Loads the opening scene by requesting the level XML bundle, the forest scene bundle, the
 * tutorial UI bundle and all of the tutorial's dependencies through the shared loader. When
 * loading completes, a coroutine instantiates the tutorial UI root and builds the level from
 * OpenningScene.xml. Each gameObject node names a prefab and a bundle; the coroutine instantiates
 * that prefab, links its shaders, applies its transform and sets up coin groups. Assets are
 * awaited one after another, so objects appear over several frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

public class OpenningSceneMapLoader : MonoBehaviour {

    // Use this for initialization
    void Start() {
        LoadAssetBundles();
    }

    void LoadAssetBundles() {
        IList<WwwLoaderPath> paths = new List<WwwLoaderPath>();

        paths.Add(new WwwLoaderPath("levelxml.data"));

        paths.Add(new WwwLoaderPath("forest.gamescene")); // 地表
        paths.Add(new WwwLoaderPath("tutorial")); // 教程UI
        // Dependencies come from the asset bundle manifest and are requested in the same batch as
        // the tutorial bundle itself.
        string[] dependencies = WwwLoaderManifestManager.AssetBundleManifestObject.GetAllDependencies("tutorial");
        foreach (string d in dependencies) {
            paths.Add(new WwwLoaderPath(d));
        }

        WwwLoaderManager.instance.Loader(paths,
        onLoaderProgress,
        onLoaderComplete,
        "GameScene");
    }

    void onLoaderProgress(string path, float currentValue, float totalValue) {
    }

    void onLoaderComplete() {
        StartCoroutine(LoadMap());
    }

    IEnumerator LoadMap() {
        AssetBundle uiAssetBundle = WwwDataManager.instance.GetDataAssetBundle("tutorial");
        AssetBundleRequest uiAssetRequest = uiAssetBundle.LoadAssetAsync("TutorialSceneUIRoot", typeof(GameObject));
        yield return uiAssetRequest;
        // Created at a fixed point far from the origin and renamed UIRoot.
        GameObject uiRoot = (GameObject)Instantiate(uiAssetRequest.asset, new Vector3(100000f, 1000f, 0f), Quaternion.identity);
        uiRoot.name = "UIRoot";

        string levelName = "OpenningScene.xml";

        AssetBundle xmlAssetBundle = WwwDataManager.instance.GetDataAssetBundle("levelxml.data");
        AssetBundleRequest xmlAssetRequest = xmlAssetBundle.LoadAssetAsync(levelName, typeof(TextAsset));
        yield return xmlAssetRequest;
        TextAsset curLevelTextAsset = (TextAsset)xmlAssetRequest.asset;
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.LoadXml(curLevelTextAsset.text);
        // Selects every gameObject element at any depth in document order, which is the order in
        // which objects are created.
        XmlNodeList xmlNodeList = xmlDocument.SelectNodes("//gameObject");

        foreach (XmlNode xmlNode in xmlNodeList) {
            string gameObjectName = xmlNode.Attributes["objectName"].Value;
            string prefabName = xmlNode.Attributes["prefabName"].Value;
            string assetName = xmlNode.Attributes["assetbundleName"].Value;

            string spawnName = string.Empty;
            string poolName = string.Empty;

            // Gold prefab names are not loaded by their own name: all of them map to the CoinGroup
            // prefab in common.gamescene, and the XML prefab name is passed on below.
            if (prefabName.Contains("goldJ") || prefabName.Contains("goldS")) {
                spawnName = "CoinGroup";
                poolName = "common.gamescene";

            } else {
                spawnName = prefabName;
                poolName = assetName;
            }

            AssetBundle assetBundle = WwwDataManager.instance.GetDataAssetBundle(poolName);
            // When no bundle is returned for poolName, this node is skipped and no object is
            // created.
            if (assetBundle != null) {
                AssetBundleRequest assetRequest = assetBundle.LoadAssetAsync(spawnName, typeof(GameObject));
                yield return assetRequest;
                GameObject gameObject = (GameObject)Instantiate(assetRequest.asset);

                // Auto 链接Shader
                WwwDataManager.LinkShader(gameObject);

                // Each lookup takes the first matching element anywhere under this node, not only
                // among its direct children.
                XmlNode positionXmlNode = xmlNode.SelectSingleNode("descendant::position");
                XmlNode rotationXmlNode = xmlNode.SelectSingleNode("descendant::rotation");
                XmlNode scaleXmlNode = xmlNode.SelectSingleNode("descendant::scale");

                // If any of the three nodes is missing, the object keeps the transform it was
                // instantiated with.
                if (positionXmlNode != null && rotationXmlNode != null && scaleXmlNode != null) {
                    // Layout numbers are written with a dot, so they are parsed with the
                    // invariant culture regardless of the device locale.
                    gameObject.transform.position = new Vector3(
                        float.Parse(positionXmlNode.Attributes["x"].Value, CultureInfo.InvariantCulture),
                        float.Parse(positionXmlNode.Attributes["y"].Value, CultureInfo.InvariantCulture),
                        float.Parse(positionXmlNode.Attributes["z"].Value, CultureInfo.InvariantCulture));

                    gameObject.transform.rotation = Quaternion.Euler(new Vector3(
                        float.Parse(rotationXmlNode.Attributes["x"].Value, CultureInfo.InvariantCulture),
                        float.Parse(rotationXmlNode.Attributes["y"].Value, CultureInfo.InvariantCulture),
                        float.Parse(rotationXmlNode.Attributes["z"].Value, CultureInfo.InvariantCulture)));

                    gameObject.transform.localScale = new Vector3(
                        float.Parse(scaleXmlNode.Attributes["x"].Value, CultureInfo.InvariantCulture),
                        float.Parse(scaleXmlNode.Attributes["y"].Value, CultureInfo.InvariantCulture),
                        float.Parse(scaleXmlNode.Attributes["z"].Value, CultureInfo.InvariantCulture));
                }

                if (prefabName.Contains("goldJ") || prefabName.Contains("goldS")) {
                    // SendMessage calls SetCoinGroup on each component of the new object that
                    // defines it. By default it logs an error if no component does.
                    gameObject.SendMessage("SetCoinGroup", prefabName);
                }

            }
        }

        // 释放对象
        xmlDocument = null;
    }
}
