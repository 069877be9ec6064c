/*
 * A pooled road segment that fills itself with pooled objects described by an XML layout from the
 * "endlesspart.data" bundle. It removes itself once the hero has run far enough past it or the
 * scene switches. SetRoad loads the layout asynchronously and QuickSetRoad synchronously; both
 * then spawn one object per gameObject node, pausing 0.01 s between nodes. The isDie flag, reset
 * on each spawn, makes Die run once, and OnDestroy drops the static scene-switch subscription made
 * in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Globalization;
using PathologicalGames;

public class EndlessRoadPart : MonoBehaviour {
	
	Transform mainHero;
	bool isDie;
	
	TextAsset curRoadTextAsset;
	SpawnPool myPool;
	
	void Awake() {
		if( mainHero == null )
			mainHero = GameRefrenceManager.SharedInstance.GetRefrence( "Princess" );
		isDie = false;
		
		// This is a static event, so OnDestroy must unsubscribe, or the event would keep calling
		// SwitchScene on a destroyed component.
		GameMapManager.SwitchSceneEvent += SwitchScene;
	}
	
	/// <summary>
	/// Runs when the pool spawns this part: it clears isDie again and remembers the pool.
	/// </summary>
	void OnSpawned( SpawnPool pool ) {
		if( mainHero == null )
			mainHero = GameRefrenceManager.SharedInstance.GetRefrence( "Princess" );
		isDie = false;
		myPool = pool;
	}
	
	// Update is called once per frame
	void Update () {
		if( !isDie ) {
			// Dies once the part is more than 125 units behind the hero on x; a hero at 500 and a
			// part at 370 give -130.
			if( transform.position.x - mainHero.position.x < -125 ) {
				Die();
			}
		}
	}
	
	void SwitchScene( ) {
		if( !isDie ) {
			Debuger.Log( "Road Response for switch scene" );
			Die();
		}
	}
	
	void Die() {
		isDie = true;
		// Stopping coroutines halts any layout still being spawned, so no more objects appear for
		// a part that is being destroyed.
		StopAllCoroutines();
			
		Destroy( gameObject );
	}
	
	void OnDestroy() {
		GameMapManager.SwitchSceneEvent -= SwitchScene;
	}
	
	void SetRoad( string roadName ) {
		StartCoroutine( LoadRoad( roadName ) );
	}
	
	void QuickSetRoad( string roadName ) {
		StartCoroutine( LoadRoadImmediately( roadName ) );
	}
	
	IEnumerator LoadRoadImmediately( string roadName ) {
		AssetBundle xmlAssetBundle = WwwDataManager.instance.GetDataAssetBundle( "endlesspart.data" );
		// Loads the layout text synchronously, unlike LoadRoad, which waits on an async request.
		curRoadTextAsset = (TextAsset)xmlAssetBundle.LoadAsset( roadName, typeof( TextAsset ) );
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.LoadXml( curRoadTextAsset.text );
		XmlNodeList gameObjectNodeList = xmlDocument.SelectNodes("//gameObject");
		foreach( XmlNode node  in gameObjectNodeList ) {
			string gameObjectName = node.Attributes["objectName"].Value;
			string prefabName = node.Attributes["prefabName"].Value;
			string assetName = node.Attributes["assetbundleName"].Value;
			string spawnName = string.Empty;
			string poolName = string.Empty;
			GameObject gameObject = null;
			// Coin prefabs ("goldJ" or "goldS") all spawn a shared "CoinGroup" from the
			// "common.gamescene" pool, and the real prefab name reaches it later through
			// SendMessage. Other prefabs spawn under their own name from the pool named after
			// their bundle.
			if( prefabName.Contains( "goldJ" ) || prefabName.Contains( "goldS" ) ) {
				spawnName = "CoinGroup";
				poolName = "common.gamescene";
			} else {
				spawnName = prefabName;
				poolName = assetName;
			}
			SpawnPool assetPool = PoolManager.Pools[poolName];
			gameObject = assetPool.Spawn( spawnName ).gameObject;
			XmlNode positionXmlNode = node.SelectSingleNode( "descendant::position" );
			XmlNode rotationXmlNode = node.SelectSingleNode( "descendant::rotation" );
			XmlNode scaleXmlNode = node.SelectSingleNode( "descendant::scale" );
			// Transforms are set only when the position, rotation and scale nodes all exist;
			// otherwise the object keeps its spawned transform. Invariant culture makes "1.5"
			// parse the same under every device locale.
			if( positionXmlNode != null && rotationXmlNode != null && scaleXmlNode != null  ) {
				Vector3 localPostion = new Vector3( float.Parse( positionXmlNode.Attributes["x"].Value, CultureInfo.InvariantCulture ),
													float.Parse( positionXmlNode.Attributes["y"].Value, CultureInfo.InvariantCulture ),
													float.Parse( positionXmlNode.Attributes["z"].Value, CultureInfo.InvariantCulture ) );
				Vector3 localScale = new Vector3( float.Parse( scaleXmlNode.Attributes["x"].Value, CultureInfo.InvariantCulture ),
													float.Parse( scaleXmlNode.Attributes["y"].Value, CultureInfo.InvariantCulture ),
													float.Parse( scaleXmlNode.Attributes["z"].Value, CultureInfo.InvariantCulture ) );
				// The XML position is an offset added to this part's world position, ignoring the
				// part's rotation and scale: a part at x 200 and a node x of 12.5 put the object
				// at 212.5. Rotation is absolute, and scale is the XML scale multiplied per axis
				// by this part's local scale.
				gameObject.transform.position = localPostion + transform.position;
				gameObject.transform.rotation = Quaternion.Euler( new Vector3( float.Parse( rotationXmlNode.Attributes["x"].Value, CultureInfo.InvariantCulture ),
																				float.Parse( rotationXmlNode.Attributes["y"].Value, CultureInfo.InvariantCulture ),
																				float.Parse( rotationXmlNode.Attributes["z"].Value, CultureInfo.InvariantCulture )));
				gameObject.transform.localScale = new Vector3( localScale.x * this.transform.localScale.x, localScale.y * transform.localScale.y, localScale.z * transform.localScale.z );
			}
			// Only this immediate loader configures DowningWall objects, copying the script node's
			// value1 into finalHeightMode and value2 into heightToGoDown.
			if( prefabName.Contains("DowningWall" ) ) {
				XmlNode scriptXmlNode = node.SelectSingleNode( "descendant::script" );
				if( scriptXmlNode != null && gameObject.GetComponent<DowningWall>() != null ) {
					gameObject.GetComponent<DowningWall>().finalHeightMode = int.Parse( scriptXmlNode.Attributes["value1"].Value );
					gameObject.GetComponent<DowningWall>().heightToGoDown = float.Parse( scriptXmlNode.Attributes["value2"].Value, CultureInfo.InvariantCulture );
				}
			}
			
			if( prefabName.Contains( "goldJ" ) ||  prefabName.Contains( "goldS" ) ) {
				gameObject.SendMessage( "SetCoinGroup", prefabName );
			}
			// Yields once per node, so a long layout spawns over many frames rather than in one.
			yield return new WaitForSeconds( 0.01f  );
		}
		
		xmlDocument = null;
	}
	
	IEnumerator LoadRoad( string roadName ) {
		AssetBundle xmlAssetBundle = WwwDataManager.instance.GetDataAssetBundle( "endlesspart.data" );
		AssetBundleRequest xmlAssetRequest = xmlAssetBundle.LoadAssetAsync( roadName, typeof( TextAsset ) );
		// Waits until the async asset load completes before its text is read.
		yield return xmlAssetRequest;
		curRoadTextAsset = (TextAsset)xmlAssetRequest.asset;
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.LoadXml( curRoadTextAsset.text );
		XmlNodeList gameObjectNodeList = xmlDocument.SelectNodes("//gameObject");
		foreach( XmlNode node  in gameObjectNodeList ) {
			string gameObjectName = node.Attributes["objectName"].Value;
			string prefabName = node.Attributes["prefabName"].Value;
			string assetName = node.Attributes["assetbundleName"].Value;
			string spawnName = string.Empty;
			string poolName = string.Empty;
			GameObject gameObject = null;
			if( prefabName.Contains( "goldJ" ) || prefabName.Contains( "goldS" ) ) {
				spawnName = "CoinGroup";
				poolName = "common.gamescene";
			} else {
				spawnName = prefabName;
				poolName = assetName;
			}
			SpawnPool assetPool = PoolManager.Pools[poolName];
			gameObject = assetPool.Spawn( spawnName ).gameObject;
			XmlNode positionXmlNode = node.SelectSingleNode( "descendant::position" );
			XmlNode rotationXmlNode = node.SelectSingleNode( "descendant::rotation" );
			XmlNode scaleXmlNode = node.SelectSingleNode( "descendant::scale" );
			if( positionXmlNode != null && rotationXmlNode != null && scaleXmlNode != null  ) {
				Vector3 localPostion = new Vector3( float.Parse( positionXmlNode.Attributes["x"].Value, CultureInfo.InvariantCulture ),
													float.Parse( positionXmlNode.Attributes["y"].Value, CultureInfo.InvariantCulture ),
													float.Parse( positionXmlNode.Attributes["z"].Value, CultureInfo.InvariantCulture ) );
				Vector3 localScale = new Vector3( float.Parse( scaleXmlNode.Attributes["x"].Value, CultureInfo.InvariantCulture ),
													float.Parse( scaleXmlNode.Attributes["y"].Value, CultureInfo.InvariantCulture ),
													float.Parse( scaleXmlNode.Attributes["z"].Value, CultureInfo.InvariantCulture ) );
				gameObject.transform.position = localPostion + transform.position;
				gameObject.transform.rotation = Quaternion.Euler( new Vector3( float.Parse( rotationXmlNode.Attributes["x"].Value, CultureInfo.InvariantCulture ),
																				float.Parse( rotationXmlNode.Attributes["y"].Value, CultureInfo.InvariantCulture ),
																				float.Parse( rotationXmlNode.Attributes["z"].Value, CultureInfo.InvariantCulture )));
				gameObject.transform.localScale = new Vector3( localScale.x * this.transform.localScale.x, localScale.y * transform.localScale.y, localScale.z * transform.localScale.z );
			}
			
			if( prefabName.Contains( "goldJ" ) ||  prefabName.Contains( "goldS" ) ) {
				gameObject.SendMessage( "SetCoinGroup", prefabName );
			}
			yield return new WaitForSeconds( 0.01f  );
		}
		
		xmlDocument = null;
	}
}
