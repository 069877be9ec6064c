/*
 * Plays a chest opening sound 0.45 seconds after each enable: OpenChestTence for GoldTence or
 * SilverTence and OpenChestOnce for SilverOnce or GoldOnce, read from
 * TreasureBoxManager.SharedInstance.ThisChestType_s.
 */
using UnityEngine;

public class WishWellSoundControl : MonoBehaviour {
    [SerializeField]
    private AudioSource OpenChestOnce;
    [SerializeField]
    private AudioSource OpenChestTence;
	// Use this for initialization
	void Start () {
        OpenChestOnce.volume = 3.0f;
        OpenChestTence.volume = 3.0f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnEnable()
    {
        // Invoke finds the method by name, so renaming SoundEffect stops the sound without an
        // error.
        Invoke("SoundEffect", 0.45f);
    }
    private void SoundEffect()
    {
        // Any other chest type plays nothing.
        if (TreasureBoxManager.SharedInstance.ThisChestType_s == "GoldTence" || TreasureBoxManager.SharedInstance.ThisChestType_s == "SilverTence")
        {
            OpenChestTence.Play();
        }
        else if (TreasureBoxManager.SharedInstance.ThisChestType_s == "SilverOnce" || TreasureBoxManager.SharedInstance.ThisChestType_s == "GoldOnce")
        {
            OpenChestOnce.Play();
        }
    }
}
