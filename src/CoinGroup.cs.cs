/*
 * Builds a coin pattern from an XML text asset in the "coingroup.data" asset bundle. It
 * instantiates one prefab per gameObject node as a child of the group, one every 0.03 seconds.
 * SetCoinGroup starts the loading coroutine, and OnSpawned resets state when the group is reused
 * from a pool. Local position, rotation and scale come from each node's position, rotation and
 * scale children, and the data scale is multiplied by the group's own scale. The group destroys
 * itself once it is more than 20 units behind the "Princess" transform in x.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Xml;
using System.Globalization;

public class CoinGroup : MonoBehaviour {
	
	private Transform princessT;
	
	void Start () {
	}
	
	
	/// <summary>
	/// Clears isDie so a group reused from a pool can be discarded again.
	/// </summary>
	private void OnSpawned(PathologicalGames.SpawnPool pool){
		isDie = false;
		myPool = pool;
	}

	private PathologicalGames.SpawnPool goldsPool;	
	private bool isDie = false;
	private bool isIni = false;
	PathologicalGames.SpawnPool myPool;
	
	private bool isInitialized = false;
	// Update is called once per frame
	void Update () {
		
		if (!isInitialized && GameStateManager.gameStarted){
			isInitialized = true;
			if (princessT == null) {
				princessT = GameRefrenceManager.SharedInstance.GetRefrence("Princess");
			}
		}
		
		// For example, a group at x=10 with the princess at x=31 gives -21, which is below -20, so
		// Die runs once.
		if(isInitialized && !isDie && princessT){
			if(transform.position.x - princessT.position.x < -20f)
			{
				isDie = true;
				Die();
			}
		}
	}
	
	
	
	void SetCoinGroup(string ccName){
		StartCoroutine(LoadCoinGroup(ccName));
	}
	
	IEnumerator LoadCoinGroup(string name){ 
		AssetBundle xmlAssetBundle = WwwDataManager.instance.GetDataAssetBundle("coingroup.data");
		// The asset loads asynchronously, and the coroutine resumes when the request completes.
		AssetBundleRequest xmlAssetRequest = xmlAssetBundle.LoadAssetAsync(name, typeof(TextAsset));
		yield return xmlAssetRequest;
		TextAsset curTextAsset = (TextAsset)xmlAssetRequest.asset;
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.LoadXml(curTextAsset.text);
		// "//gameObject" matches gameObject elements at any depth, in document order.
		XmlNodeList xmlNodeList = xmlDocument.SelectNodes("//gameObject");
		foreach(XmlNode xmlNode in xmlNodeList)
		{
			string gameObjectName = xmlNode.Attributes["objectName"].Value;
			string prefabName = xmlNode.Attributes["prefabName"].Value;
		    string assetName = xmlNode.Attributes["assetbundleName"].Value;
			
			GameObject gameObject = ((GameObject)Instantiate(GameCommonObjectManager.SharedInstance.GetObject(prefabName)));
				
				XmlNode positionXmlNode = xmlNode.SelectSingleNode("descendant::position");
				XmlNode rotationXmlNode = xmlNode.SelectSingleNode("descendant::rotation");
				XmlNode scaleXmlNode = xmlNode.SelectSingleNode("descendant::scale");
				
				gameObject.transform.parent = transform;
				// All three nodes are required. If any is missing, the child keeps the prefab's
				// own transform values under the group.
				if(positionXmlNode!=null&&rotationXmlNode!=null&&scaleXmlNode!=null)
				{
					// InvariantCulture makes "1.5" parse the same way whatever the device locale
					// is.
					Vector3 localPostion = new Vector3(float.Parse(positionXmlNode.Attributes["x"].Value, CultureInfo.InvariantCulture), 
						                                        float.Parse(positionXmlNode.Attributes["y"].Value, CultureInfo.InvariantCulture), float.Parse(positionXmlNode.Attributes["z"].Value, CultureInfo.InvariantCulture));
					Vector3 localScale = new Vector3(float.Parse(scaleXmlNode.Attributes["x"].Value, CultureInfo.InvariantCulture),
						                                        float.Parse(scaleXmlNode.Attributes["y"].Value, CultureInfo.InvariantCulture),
						                                        float.Parse(scaleXmlNode.Attributes["z"].Value, CultureInfo.InvariantCulture));
					
					gameObject.transform.localPosition = localPostion;
					gameObject.transform.localRotation = Quaternion.Euler(new Vector3(float.Parse(rotationXmlNode.Attributes["x"].Value, CultureInfo.InvariantCulture), 
						                                        float.Parse(rotationXmlNode.Attributes["y"].Value, CultureInfo.InvariantCulture), float.Parse(rotationXmlNode.Attributes["z"].Value, CultureInfo.InvariantCulture)));
					// Scale is multiplied per axis. A data scale of (2,1,1) under a group scale of
					// (0.5,0.5,0.5) gives (1,0.5,0.5).
					gameObject.transform.localScale = new Vector3(localScale.x*transform.localScale.x, localScale.y*transform.localScale.y, localScale.z*transform.localScale.z); 
				}
				// Objects whose names contain "Storage" keep their collider state and get a fixed
				// scale of 1.2. All others get EnableCollider by SendMessage, which reaches
				// Coin.EnableCollider.
				if(!gameObjectName.Contains("Storage"))
					gameObject.SendMessage("EnableCollider");
				else
					gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
				// This detaches the group itself, not the child, from its parent. The spawned
				// children stay under the group.
				transform.parent = null;
				// Spreads creation over time at 0.03 s per child, so ten children take about 0.3
				// s.
				yield return new WaitForSeconds(0.03f);
		}
		xmlDocument = null;
	}
	
	private void Die(){
		isDie = true;
		if(GameStateManager.curGameMode == GameMode.EndlessMode)
			Destroy(this.gameObject);
		else
			Destroy(this.gameObject);
	}
}
