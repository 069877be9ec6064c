/*
 * Keeps a scene-wide lookup from names to Transforms, so objects can register themselves once and
 * be found later by name without holding direct references. The instance is set in Awake, and
 * SharedInstance falls back to finding a GameObject named "GameRefrenceManager" when it is still
 * unset.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameRefrenceManager : MonoBehaviour
{
    public static GameRefrenceManager SharedInstance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find ("GameRefrenceManager").GetComponent<GameRefrenceManager> ();
            }

            return instance;
        }
    }

    private static GameRefrenceManager instance = new GameRefrenceManager ();

    private Dictionary<string, Transform> GameRefrenceList = new Dictionary<string, Transform> ();

    void Awake ()
    {
        instance = this;
    }


    public void AddRefrence (string name, Transform refrence)
    {
        // The first Transform registered under a name wins, and later calls with that name are
        // ignored.
        if (!GameRefrenceList.ContainsKey (name)) {
            GameRefrenceList.Add (name, refrence);
        }
    }

    public Transform GetRefrence (string name)
    {
        // An unknown name gives null rather than throwing.
        if (GameRefrenceList.ContainsKey (name)) {
            return GameRefrenceList [name];
        }
        return null;
    }


}
