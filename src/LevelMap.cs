/*
 * Declares a MonoBehaviour whose constructor and LoadMap method have empty bodies.
 */
using UnityEngine;

public class LevelMap : MonoBehaviour {
    public LevelMap() {
    }

    private void LoadMap() {
    }
}
