/*
 * Pooled road piece that crumbles as the hero approaches. In endless mode, spawning resets its
 * animation, collider and flags and subscribes Die to the scene-switch event. Once the game has
 * started, Update plays the break animation when the piece is less than 2 units ahead of the hero
 * on x. One second later Break disables the collider, so nothing can collide with the piece any
 * more. The piece returns to its pool when the hero is more than 15 units past it.
 */
using UnityEngine;
using PathologicalGames;

public class BrokenRoad : MonoBehaviour {
    [SerializeField]
    private Animation _ani;

    private Transform mainHero = null;

    private bool isBroken;
    private bool isInitialized;
    private SpawnPool myPool;

    private bool isDie = false;
    private bool haveDieEvent = false;

    // Use this for initialization
    void Start() {
    }

    void OnSpawned(SpawnPool pool) {
        if (GameStateManager.curGameMode != GameMode.EndlessMode) {
            return;
        }
        GameMapManager.SwitchSceneEvent += new System.Action(Die);
        haveDieEvent = true;

        myPool = pool;
        isDie = false;
		isInitialized = false;
        _ani.Play("start");
        isBroken = false;
        // Re-enabled here because Break turns the collider off and pooled instances are reused.
        this.gameObject.GetComponent<Collider>().enabled = true;
    }

    // Update is called once per frame
    void Update() {
        if (!isInitialized && GameStateManager.gameStarted) {
            isInitialized = true;
            if (mainHero == null) {
                mainHero = GameRefrenceManager.SharedInstance.GetRefrence("Princess");
            }
        }

        if (isInitialized && !isBroken) {
            // Example: piece at x=11 and hero at x=9.5 give 1.5 < 2, so the break starts; isBroken
            // keeps it from starting again.
            if (this.transform.position.x - mainHero.position.x < 2) {
                this.BreakStart();
            }
        }

        if (isInitialized) {
            if (mainHero.transform.position.x - this.transform.position.x > 15) {
                if (GameStateManager.curGameMode == GameMode.EndlessMode) {
                    this.Die();
                } else {
                    Destroy(this.gameObject);
                }
            }
        }
    }

    void BreakStart() {
        isBroken = true;

        _ani.Play("break");
        this.Invoke("Break", 1f);
    }

    void Break() {
        this.gameObject.GetComponent<Collider>().enabled = false;
    }

    void Die() {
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
