/*
 * A wall obstacle that drops toward the ground once the princess is close, hurts her on entry and
 * breaks when shot. Start fixes the target height from finalHeightMode, or in mode 2 leaves it to
 * be set on the first falling frame. Each frame after the game starts, the wall falls at 20 units
 * per second until it reaches ground or its target, then plays its shake clip once. It is removed
 * once the princess is more than 15 units past it, and OnSpawned clears the fall state for reuse.
 */
using UnityEngine;
using PathologicalGames;


public class DowningWall :MonoBehaviour {

	public int damagelevel;// 障碍物层级 
	public  int finalHeightMode;// 降落 最终高度模式 0 == 0.2f , 1 == 0.8f ,2 == 自定义。
	public float heightToGoDown;// 从触发点开始 下降的高度。
	/// <summary>
	/// Stays false in mode 2 until the first falling frame computes finalHeight from the wall's
	/// height then.
	/// </summary>
	bool isfinalHeightSet;
	float finalHeight;// 最终的高度
	float obstructdamage;// 障碍物的伤害


	[SerializeField] private Animation _ani;
	public BelongedScene belongedScene;

	string poolName;

	GameObject princess;
	bool isInitialized = false;
	bool isReachGround;
	bool isShakeAniPlayed;

	// Use this for initialization  
	void Start () {
		isfinalHeightSet = false;

		switch (finalHeightMode) {
		case 0 :// 最终高度== 0.2f
			finalHeight = 0.2f;
			isfinalHeightSet = true;
			break;
		case 1 :// 最终高度== 0.8f
			finalHeight = 0.8f;
			isfinalHeightSet = true;
			break;
		}


		switch (belongedScene) {
		case BelongedScene.Common :
			poolName = "common.gamescene";
			break;
		case BelongedScene.Castle : 
			poolName = "castle.gamescene";
			break;
		case BelongedScene.Forest:
			poolName = "forest.gamescene";
			break;
		case BelongedScene.SeaSide:
			poolName = "seaside.gamescene";
			break;
		case BelongedScene.Desert:
			poolName = "desert.gamescene";
			break;
		}

		switch (damagelevel) {
		case 1 :
			obstructdamage = ObstructsInfo.damageLevel1;
			break;
		case 2 :
			obstructdamage = ObstructsInfo.damageLevel2;
			break;
		case 3 :
			obstructdamage = ObstructsInfo.damageLevel3;
			break;
		}
	}

	/// <summary>
	/// Reset to true by ResetObstruct.
	/// </summary>
	bool triggerflag = true;

	void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == LayerMask.NameToLayer("Princess")){
			other.gameObject.SendMessage("HurtWithPercentage",obstructdamage);
		}
		
		if(other.gameObject.layer == LayerMask.NameToLayer("bullet")){
			
			Broke();
		} 
	}
	
	void Broke(){
		_ani.Play("broke");
		Invoke("Die",_ani["broke"].length + 0.1f);
	}
	LayerMask mask = 1 << 9;// Ground 层

	RaycastHit hitInfo;

	void Update () {

		if(!isInitialized && GameStateManager.gameStarted){
			isInitialized = true;
			princess = GameRefrenceManager.SharedInstance.GetRefrence("Princess").gameObject;

		}


		// Modes 0 and 1 stop on ground hit by the raycast below; mode 2 stops on a fixed y target
		// instead.
		if((finalHeightMode != 2) && isInitialized){

			// True once the wall is less than 12 units ahead of the princess, e.g. wall x 50 and
			// princess x 39 gives -11.
			if(princess.transform.position.x -this.transform.position.x > -12 && !isReachGround){
				this.transform.Translate (0, -20*Time.deltaTime, 0);

				// The ray starts 1 unit above the pivot and reaches finalHeight + 1.02 down, so in
				// mode 0 ground counts once it is within 0.22 below the pivot.
				if(Physics.Raycast(transform.position + new Vector3(0, 1, 0), -Vector3.up, out hitInfo, finalHeight+1.02f, mask.value)){
					if(hitInfo.collider.gameObject.layer == LayerMask.NameToLayer("Ground")){
						isReachGround = true;
					}
				}
			}
		}

		if((finalHeightMode == 2)  && isInitialized){
			if(princess.transform.position.x -this.transform.position.x > -12 && !isReachGround){

				if(!isfinalHeightSet){
					// 设置落下目标。
					finalHeight = this.transform.position.y - heightToGoDown;
					isfinalHeightSet = true;
				}

				// 直接判断在Y轴上接近目标 就行接地了。
				if(this.transform.position.y <= finalHeight){

					isReachGround = true;

				}else{
					// 下落。
					this.transform.Translate (0, -20*Time.deltaTime, 0);
				}

			}
		}	


		if(isInitialized){
			// isShakeAniPlayed keeps the shake clip to one play per spawn.
			if(princess.transform.position.x - this.transform.position.x > -12 && isReachGround && !isShakeAniPlayed){
				_ani.Play("shake");
				isShakeAniPlayed = true;
			}
		}

		if(isInitialized){
			if(princess.transform.position.x - this.transform.position.x > 15){
				Die ();
			}
		}

	}


	void Die(){
		CancelInvoke("Die");
		if(GameStateManager.SharedInstance.gameMode == GameMode.LevelMode){
			Destroy(this.gameObject);
		}else{
			PoolManager.Pools[poolName].Despawn(this.transform);
		}
		


	}


	void OnSpawned(SpawnPool pool){
		ResetObstruct();
	}


	void ResetObstruct(){
		// Every fall flag is cleared so a reused wall computes its target and falls again from
		// where it is spawned.
		isfinalHeightSet = false;
		triggerflag = true;
		isInitialized = false;
		isReachGround = false;
		isShakeAniPlayed = false;
		_ani.Play("idle");
	}
}
