/*
 * Renders one artifact slot button in one of three looks and opens the shared detail page for that
 * artifact when clicked. SetArtifactInfo stores the artifact and picks the look: null shows an
 * empty locked slot, an unlocked artifact shows only its icon, and a locked artifact shows a
 * dimmed icon, a progress count and, once enough pieces are collected, a highlight effect. OnClick
 * reads the stored artifact, which a tutorial step can replace with artifact 1, and hands it to
 * the detail page's ArtifactInfoUI.
 */
using UnityEngine;

public class ArtifactButtonUI : MonoBehaviour
{
    public ArtifactInfo ThisArtifact { get; private set; }

    [SerializeField]
    private UILabel currentValue;

    [SerializeField]
    private UISprite icon;

    [SerializeField]
    private GameObject artifactDetailPage;

    [SerializeField]
    private GameObject lockIcon;

    [SerializeField]
    private GameObject effect;

	void Start()
    {
	}

	void Update () {
	
	}

    public void SetArtifactInfo(ArtifactInfo artifact)
    {
        // Stored before any branch so OnClick later sees the same value, including null for an
        // empty slot.
        ThisArtifact = artifact;

        if (ThisArtifact == null)
        {
            // Both the sprite and the button's normal sprite are set, so the look is kept after
            // the button goes back to its normal state.
            GetComponent<UISprite>().spriteName = "UI_c_10_1_2";
            GetComponent<UIButton>().normalSprite = "UI_c_10_1_2";
            icon.gameObject.SetActive(false);
            currentValue.gameObject.SetActive(false);
            lockIcon.SetActive(true);
            effect.SetActive(false);
        }
        else
        {
            lockIcon.SetActive(false);

            if (ThisArtifact.IsUnlocked)
            {
                GetComponent<UISprite>().spriteName = "UI_c_10_1";
                GetComponent<UIButton>().normalSprite = "UI_c_10_1";
                icon.gameObject.SetActive(true);
                currentValue.gameObject.SetActive(false);
                icon.spriteName = ThisArtifact.ArtifactID.ToString();
                effect.SetActive(false);
            }
            else
            {
                GetComponent<UISprite>().spriteName = "UI_c_10_1_2";
                GetComponent<UIButton>().normalSprite = "UI_c_10_1_2";
                icon.gameObject.SetActive(true);
                currentValue.gameObject.SetActive(true);
                // Locked artifacts use the ID with a "_2" suffix as the icon name, e.g. ID 7 gives
                // sprite "7_2".
                icon.spriteName = ThisArtifact.ArtifactID.ToString() + "_2";
                // Progress reads current over needed, e.g. "3/10".
                currentValue.text = ThisArtifact.CurrentValue.ToString() + "/" + ThisArtifact.CreateDebrisNeeded.ToString();
                // The effect turns on once progress reaches or passes the need, e.g. 10/10 or
                // 12/10, and is off below it.
                if (ThisArtifact.CurrentValue >= ThisArtifact.CreateDebrisNeeded)
                {
                    effect.SetActive(true);
                }
                else
                {
                    effect.SetActive(false);
                }
            }
        }
    }

    void OnClick()
    {
        GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
        
        // During the tutorial step tagged "Artifact", the click overwrites ThisArtifact with
        // artifact 1 whatever this button was showing.
        if (TutorialManager.SharedInstance.IsInTutorialState
            && TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "Artifact")
        {
            ThisArtifact = ArtifactManager.SharedInstance.GetArtifactInfoByID(1);
        }

      

        // An empty slot (null) only plays the click sound.
        if(ThisArtifact != null)
        {
            artifactDetailPage.SetActive(true);

            artifactDetailPage.GetComponent<ArtifactInfoUI>().AssignArtifactInfo(ThisArtifact);
        }
       
    }

    void TutorialMethod()
    {
        artifactDetailPage.SetActive(true);
      
    }
}
