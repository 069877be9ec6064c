/*
 * Fills an artifact-fragment result panel: getartifact stores the artifact and sets its icon and
 * name, UsedforRegister hides the name label, and Playsound plays the assigned audio source.
 */
using UnityEngine;

public class GetArtifact : MonoBehaviour {

    [SerializeField]
    private UISprite ArtifactIcon;
    [SerializeField]
    private UILabel ArtifactName;
    private ArtifactInfo ThisArtifact;
    [SerializeField]
    private AudioSource soundeffect;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void getartifact(ArtifactInfo thisartifact)
    {
        ThisArtifact = thisartifact;
        // The sprite name is the artifact ID plus "_3", so ID 12 gives "12_3".
        ArtifactIcon.spriteName = ThisArtifact.ArtifactID.ToString()+"_3";
        ArtifactName.text = ThisArtifact.ArtifactName+"(碎片)";
    }

    //for regitstering
    public void UsedforRegister()
    {
        ArtifactName.gameObject.SetActive(false);
    }

    public void Playsound()
    {
        soundeffect.Play();
    }
   
}
