/*
 * A breakable bone obstacle that hurts the princess while she touches it and breaks when a bullet
 * hits it. Start picks the spawn pool name from belongedScene and the damage from damagelevel.
 * Update waits for the game to start before fetching the princess, then removes the obstacle once
 * she is more than 15 units past it on x. A flag and timer let staying contact hurt her at most
 * once per cooldown. Die destroys the object in level mode and otherwise despawns it to the named
 * pool, and OnSpawned resets the state so a pooled instance can be reused.
 */
using UnityEngine;
using PathologicalGames;
public class BaseBone : MonoBehaviour
{
	public int damagelevel;
	/// <summary>
	/// Percentage passed to HurtWithPercentage; it stays 0 when damagelevel is not 1, 2 or 3.
	/// </summary>
	float obstructdamage;
    [SerializeField]
    private Animation _ani;
    public BelongedScene belongedScene;
    private string poolName;
    private GameObject princess;
    private bool isInitialized = false;
    /// <summary>
    /// True when staying contact may hurt again; a hit clears it, and Update sets it back once
    /// multitriggerInterval passes 1.5 seconds.
    /// </summary>
    private bool multitriggerFlag = true;
    private float multitriggerInterval;


    private void Start()
    {
        switch (this.belongedScene)
        {
        case BelongedScene.Common:
            this.poolName = "common.gamescene";
            break;
        case BelongedScene.Castle:
            this.poolName = "castle.gamescene";
            break;
        case BelongedScene.Forest:
            this.poolName = "forest.gamescene";
            break;
        case BelongedScene.SeaSide:
            this.poolName = "seaside.gamescene";
            break;
        case BelongedScene.Desert:
            this.poolName = "desert.gamescene";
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
    /// The pool calls this on each spawn; clearing isInitialized makes Update fetch the princess
    /// again for the reused instance.
    /// </summary>
    private void OnSpawned(SpawnPool pool)
    {
        this.ResetObstruct();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Princess"))
        {
			// Entering hurts regardless of the cooldown, and then restarts the cooldown.
			other.gameObject.SendMessage("HurtWithPercentage",obstructdamage);
            this.multitriggerFlag = false;
            this.multitriggerInterval = 0f;
        }

        if (other.gameObject.layer == LayerMask.NameToLayer("bullet"))
        {
            this.Broke();
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // Contact that lasts more than 1.5 seconds hurts again each time the flag is back on.
        if (other.gameObject.layer == LayerMask.NameToLayer("Princess") && this.multitriggerFlag)
        {
			other.gameObject.SendMessage("HurtWithPercentage",obstructdamage);
            this.multitriggerFlag = false;
            this.multitriggerInterval = 0f;
        }
    }

    private void Broke()
    {
        this._ani.Play("broke");
        // Die runs 0.1 seconds after the break clip ends, so a 0.5 s clip gives a 0.6 s delay.
        this.Invoke("Die", this._ani["broke"].length + 0.1f);
    }

    private void Update()
    {
        if (!this.isInitialized && GameStateManager.gameStarted)
        {
            this.isInitialized = true;
            this.princess = GameRefrenceManager.SharedInstance.GetRefrence("Princess").gameObject;
        }

        // Example: princess at x 40 and bone at x 24 gives 16, which is over 15, so the bone is
        // removed.
        if (this.isInitialized &&
            (this.princess.transform.position.x - base.transform.position.x) > 15f)
        {
            this.Die();
        }

        if (!this.multitriggerFlag)
        {
            this.multitriggerInterval += Time.deltaTime;
        }

        // The timer only grows while the flag is off; at a steady 0.02 s per frame it passes 1.5
        // after 76 frames.
        if (this.multitriggerInterval > 1.5f)
        {
            this.multitriggerFlag = true;
            this.multitriggerInterval = 0f;
        }
    }

    private void Die()
    {
        // Cancels a pending break timer so an instance removed by distance does not get a second
        // Die call later.
        this.CancelInvoke("Die");
        if (GameStateManager.SharedInstance.gameMode == GameMode.LevelMode)
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }
        else
        {
            PathologicalGames.PoolManager.Pools[this.poolName].Despawn(base.transform);
        }
    }
    private void ResetObstruct()
    {
        this.isInitialized = false;
        this._ani.Play("idle");
        this.multitriggerInterval = 0f;
        this.multitriggerFlag = true;
    }
}
