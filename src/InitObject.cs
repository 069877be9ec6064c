/*
 * Builds scene objects from an XML layout at startup. Each gameObject element names an asset to
 * load from the "Resource" bundle through WwwDataManager. The asset is instantiated, and it gets
 * the element's position, rotation and scale when all three child nodes exist. Elements whose
 * bundle or asset cannot be found are skipped.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;

public class InitObject : MonoBehaviour
{
    void Awake()
    {
        string xmlpath = Application.dataPath + "/Assets/SeaSideLoadTest.xml";
        string assetpath = "file:///" + Application.dataPath + "/Assets/"+"{0}.assetbundle";
        XmlDocument doc = new XmlDocument();
        // With no resolver, Load does not fetch external DTDs or entities referenced by the file.
        doc.XmlResolver = null;
        doc.Load(xmlpath);
        // The "//" path matches gameObject elements at any depth.
        XmlNodeList nodeList = doc.SelectNodes("//gameObject");
        foreach(XmlNode node in nodeList)
        {
            string name = node.Attributes["objectName"].Value;
            string obname = node.Attributes["objectAsset"].Value;
            // The same bundle is requested again for every node and unloaded at the end of each
            // pass.
            AssetBundle bundle = WwwDataManager.instance.GetDataAssetBundle(string.Format(assetpath, "Resource"));
            if (bundle != null)
            {
                GameObject obj = (GameObject)bundle.LoadAsset(obname, typeof(GameObject));
                if (obj != null)
                {
                    GameObject gobj = GameObject.Instantiate(obj) as GameObject;
                    XmlNode positionnode = node.SelectSingleNode("descendant::position");
                    XmlNode rotationnode = node.SelectSingleNode("descendant::rotation");
                    XmlNode scalenode = node.SelectSingleNode("descendant::scale");
                    // If any of the three nodes is missing, the instance keeps its prefab
                    // transform.
                    if (positionnode != null && rotationnode != null && scalenode != null)
                    {
                        // InvariantCulture makes "." the decimal separator whatever the device
                        // locale is.
                        gobj.transform.position = new Vector3(float.Parse(positionnode.Attributes["x"].Value, CultureInfo.InvariantCulture), float.Parse(positionnode.Attributes["y"].Value, CultureInfo.InvariantCulture), float.Parse(positionnode.Attributes["z"].Value, CultureInfo.InvariantCulture));
                        gobj.transform.rotation = Quaternion.Euler(new Vector3(float.Parse(rotationnode.Attributes["x"].Value, CultureInfo.InvariantCulture), float.Parse(rotationnode.Attributes["y"].Value, CultureInfo.InvariantCulture), float.Parse(rotationnode.Attributes["z"].Value, CultureInfo.InvariantCulture)));
                        gobj.transform.localScale = new Vector3(float.Parse(scalenode.Attributes["x"].Value, CultureInfo.InvariantCulture), float.Parse(scalenode.Attributes["y"].Value, CultureInfo.InvariantCulture), float.Parse(scalenode.Attributes["z"].Value, CultureInfo.InvariantCulture));
                    }
                }
                // false keeps the instantiated objects alive after the bundle is released.
                bundle.Unload(false);
            }
        }
        doc = null;
    }
}
