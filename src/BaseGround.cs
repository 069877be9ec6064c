/*
 * Pooled ground piece for endless mode: on spawn it subscribes Die to the scene-switch event. Once
 * the game has started, it looks up the Princess reference. It then returns itself to its pool
 * when the hero is more than 15 units past it on x. Die and OnDestroy share haveDieEvent so the
 * handler is removed at most once.
 */
using UnityEngine;
using PathologicalGames;

public class BaseGround : MonoBehaviour {
    SpawnPool myPool;
    Transform mainHero = null;

    bool isBroken = false;
    bool isInitialized = false;
    bool isDie = false;
    /// <summary>
    /// True only while Die is subscribed to SwitchSceneEvent; checked before each unsubscribe.
    /// </summary>
    bool haveDieEvent = false;

    // Use this for initialization
    private void OnSpawned(SpawnPool pool) {
        // Outside endless mode there is no pool subscription, so Die must not be reached in that
        // mode.
        if (GameStateManager.curGameMode != GameMode.EndlessMode) {
            return;
        }
        GameMapManager.SwitchSceneEvent += new System.Action(Die);
        haveDieEvent = true;

        myPool = pool;
        isInitialized = false;
        isDie = false;
    }

    // Update is called once per frame
    void Update() {
        if (GameStateManager.curGameMode != GameMode.EndlessMode) {
            return;
        }
        // Setup waits for gameStarted, so the hero lookup happens on the first frame after the
        // game starts, not at spawn time.
        if (!isInitialized && GameStateManager.gameStarted) {
            isInitialized = true;
            if (mainHero == null) {
                mainHero = GameRefrenceManager.SharedInstance.GetRefrence("Princess");
            }
        }

        if (isInitialized) {
            // Example: hero at x=40 and piece at x=24 give 16 > 15, so the piece is removed.
            if (mainHero.transform.position.x - this.transform.position.x > 15) {
                if (GameStateManager.curGameMode == GameMode.EndlessMode) {
                    this.Die();
                } else {
                    Destroy(this.gameObject);
                }
            }
        }
    }

    void Die() {
        // isDie stops a second despawn when both the distance check and the scene-switch event
        // reach Die.
        if (!isDie) {
            if (haveDieEvent) {
                GameMapManager.SwitchSceneEvent -= new System.Action(Die);
                haveDieEvent = false;
            }
            myPool.Despawn(this.transform);
            isDie = true;
        }
    }

    void OnDestroy() {
        if (haveDieEvent) {
            GameMapManager.SwitchSceneEvent -= new System.Action(Die);
            haveDieEvent = false;
        }
    }
}
