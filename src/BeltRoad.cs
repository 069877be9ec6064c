/*
 * Pooled trigger that hands the path points from its serialized iTweenMovePath to the CallSlide
 * method of a hero's Princess, the first time a hero enters it after each spawn.
 */
using UnityEngine;
using PathologicalGames;

public class BeltRoad : MonoBehaviour {
    [SerializeField]
    private iTweenMovePath _sPath;

    //存储路径
    private Transform[] path;

    private bool deliverSuccess;

    // Use this for initialization
    void Start() {
        this.path = _sPath.path;
    }

    void OnSpawned(SpawnPool pool) {
        deliverSuccess = false;
    }

    void OnTriggerEnter(Collider other) {
        if (!deliverSuccess && other.gameObject.layer == 8
            && other.gameObject.name.Contains("Hero_0")) {
            Debuger.Log("Send silde message to " + other.gameObject.name);
            other.gameObject.GetComponent<Princess>().CallSlide(path);
            // Later entries send nothing until OnSpawned clears this again.
            deliverSuccess = true;
        }
    }
}
