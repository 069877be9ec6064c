/*
 * Sends Victory to the first hero object (layer 8, name containing Hero_0) that enters this
 * trigger; isSend blocks any later sends.
 */
using UnityEngine;

public class LevelEndTrigger : MonoBehaviour {
    private bool isSend = false;

    // Use this for initialization
    void Start() {
    }

    void OnTriggerEnter(Collider other) {
        
        if (!isSend && other.gameObject.layer == 8
            && other.gameObject.name.Contains("Hero_0")) {
            isSend = true;
            other.gameObject.SendMessage("Victory");
        }
    }
}
