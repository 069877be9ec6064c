/*
 * Bursts a coin pattern out of a chest. SetCoinGroup must come first, because it stores the start
 * position and then loads the named XML asset from "coingroup.data". Each gameObject node is
 * spawned from the pool named by its assetbundleName and placed at that start position. It then
 * gets the node's scale and rotation, a z spin, and a 0.3 s tween to the node's local position.
 * After every node is handled, Die runs 0.35 s later: it tells each child Coin to StartMoveBack
 * and destroys the group.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Globalization;

public class CoinSpoutOutGroup : MonoBehaviour {
	
	Vector3 storagePosition;
	public void SetCoinGroup(string ccName, Vector3 storage){
		storagePosition = storage;
		StartCoroutine(LoadCoinGroup(ccName));
	}
	
	IEnumerator LoadCoinGroup(string name){ 
		Debuger.Log("Start load SpoutOut Coins");
		AssetBundle xmlAssetBundle = WwwDataManager.instance.GetDataAssetBundle("coingroup.data");
		AssetBundleRequest xmlAssetRequest = xmlAssetBundle.LoadAssetAsync(name, typeof(TextAsset));
		yield return xmlAssetRequest;
		TextAsset curTextAsset = (TextAsset)xmlAssetRequest.asset;
		XmlDocument xmlDocument = new XmlDocument();
		Debuger.Log("Start Load CoinGroup" + name);
		xmlDocument.LoadXml(curTextAsset.text);
		XmlNodeList xmlNodeList = xmlDocument.SelectNodes("//gameObject");
		foreach(XmlNode xmlNode in xmlNodeList)
		{
			string gameObjectName = xmlNode.Attributes["objectName"].Value;
			string prefabName = xmlNode.Attributes["prefabName"].Value;
		    string assetName = xmlNode.Attributes["assetbundleName"].Value;
			// Pools are looked up per node, so one pattern can draw objects from several pools.
			PathologicalGames.SpawnPool assetPool = PathologicalGames.PoolManager.Pools[assetName];
			if (assetPool == null)
			{
				Debuger.Log("Get assetPool failed :" + assetName);
			}
			
			// Nodes whose pool is not found are logged and skipped.
			if(assetPool != null)
			{
				Debuger.Log("Start load SpoutOut Coins name =" + gameObjectName);
				GameObject gameObject = (assetPool.Spawn(gameObjectName)).gameObject;
				gameObject.transform.parent = transform;
				// The world position is set after parenting, so the tween starts from the chest
				// even though its target is local.
				gameObject.transform.position = storagePosition;
				XmlNode positionXmlNode = xmlNode.SelectSingleNode("descendant::position");
				XmlNode rotationXmlNode = xmlNode.SelectSingleNode("descendant::rotation");
				XmlNode scaleXmlNode = xmlNode.SelectSingleNode("descendant::scale");
				
				if(positionXmlNode!=null&&rotationXmlNode!=null&&scaleXmlNode!=null)
				{
					Vector3 targetPostion = new Vector3(float.Parse(positionXmlNode.Attributes["x"].Value, CultureInfo.InvariantCulture), 
						                                        float.Parse(positionXmlNode.Attributes["y"].Value, CultureInfo.InvariantCulture), float.Parse(positionXmlNode.Attributes["z"].Value, CultureInfo.InvariantCulture));
					Quaternion rotation = Quaternion.Euler(new Vector3(float.Parse(rotationXmlNode.Attributes["x"].Value, CultureInfo.InvariantCulture), 
						                                        float.Parse(rotationXmlNode.Attributes["y"].Value, CultureInfo.InvariantCulture), float.Parse(rotationXmlNode.Attributes["z"].Value, CultureInfo.InvariantCulture)));
					gameObject.transform.localScale = new Vector3(float.Parse(scaleXmlNode.Attributes["x"].Value, CultureInfo.InvariantCulture),
						                                        float.Parse(scaleXmlNode.Attributes["y"].Value, CultureInfo.InvariantCulture),
						                                        float.Parse(scaleXmlNode.Attributes["z"].Value, CultureInfo.InvariantCulture));
					// With "islocal" true, the target is relative to this group, so the pattern
					// keeps its shape wherever the chest was.
					iTween.MoveTo(gameObject, iTween.Hash("position", targetPostion, "time", 0.3f, "islocal", true));
					gameObject.transform.rotation = rotation;
					
					NcRotation _rotation = gameObject.AddComponent<NcRotation>();
					// Spins the object around z while it flies out.
					_rotation.m_vRotationValue = new Vector3(0, 0, 1400);
				}			
			}
		}
		xmlDocument = null;
		// The loop does not yield, so every object spawns in one frame. The 0.35 s delay is just
		// past the 0.3 s tween, so objects reach their slots before they are released.
		Invoke("Die", 0.35f);
	}
	
	void Die(){
		// Each Coin unparents itself in StartMoveBack, so it outlives the Destroy of the group
		// that follows.
		Coin[] goldFxs = transform.GetComponentsInChildren<Coin>();
		foreach( Coin goldFx in goldFxs){
			goldFx.StartMoveBack();
		}
		Destroy(gameObject);
	}
}
