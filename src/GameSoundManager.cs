/*
 * Holds two name-keyed registries, one for AudioSources and one for plain Objects, behind a single
 * static instance. It is an ordinary class rather than a component, so it lives for the whole run
 * until Clear empties both maps.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSoundManager
{

    public static readonly GameSoundManager SharedInstance = new GameSoundManager ();

    private Dictionary<string, AudioSource> GameSoundList = new Dictionary<string, AudioSource> ();

    private Dictionary<string, Object> GameSoundObjectList = new Dictionary<string, Object> ();

    public void AddGameSound (string soundName, AudioSource sound)
    {
        // A duplicate name is ignored, so the first AudioSource stays registered and is the only
        // one marked with DontDestroyOnLoad to survive scene loads.
        if (!GameSoundList.ContainsKey (soundName)) {
            Debuger.Log ("Add Game Sound " + soundName);
            GameSoundList.Add (soundName, sound);
            Object.DontDestroyOnLoad (sound);
        }
    }

    public AudioSource GetSound (string soundName)
    {
        // An unknown name throws KeyNotFoundException from the dictionary indexer, unlike
        // GetSoundObject, which returns null.
        return GameSoundList [soundName];
    }

    public void AddGameSoundObject (string soundName, Object sound)
    {
        if (!GameSoundObjectList.ContainsKey (soundName)) {
            GameSoundObjectList.Add (soundName, sound);
           
        }
    }

    public Object GetSoundObject (string soundName)
    {      
        if (GameSoundObjectList.ContainsKey (soundName)) {
            return GameSoundObjectList [soundName];
        }
        return null;
    }

    public void Clear ()
    {
        // Only the maps are emptied; the registered objects themselves are not destroyed.
        GameSoundList.Clear ();
        GameSoundObjectList.Clear ();
    }
}
