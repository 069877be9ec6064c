/*
 * Runs the pet page. SharedInstance finds this component on first access by the object name
 * "PetUIManager" and caches it. Start builds a row of head buttons from PetManager.AllPetInfo,
 * puts the select frame on the first head, shows the pet with key 1 in the info panel and
 * activates the first model under "PetModels". Clicking a head reads the pet's key back from the
 * head's name, moves the frame there, reassigns the info panel and shows only that pet's model.
 * Head lookup here and model lookup both index by pet ID minus 1, so pet IDs must run 1..N.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetUIManager : MonoBehaviour
{
    private static PetUIManager instance;
    [SerializeField]
    private GameObject petHeadPrefab;
    [SerializeField]
    private Transform petHeadParentTransfrom;
    [SerializeField]
    private GameObject selectFrame;
    [SerializeField]
    private GameObject petInfoUI;
    [SerializeField]
    private GameObject closeButton;
    private float petHeadStartX;
    private float petHeadStartY = -527f;
    private float petHeadXSpacing = 200f;
    private GameObject[] petHeads;
    private List<GameObject> petModelList = new List<GameObject>();

    public static PetUIManager SharedInstance
    {
        get
        {
            if (instance == null)
            {
                // GameObject.Find only sees active objects, so the first access needs the
                // "PetUIManager" object active; after that the cached reference is returned.
                instance = GameObject.Find("PetUIManager").GetComponent<PetUIManager>();
            }
            return instance;
        }
    }

    void Start()
    {
        UIEventListener.Get(closeButton).onClick += ClosePage;
        petHeadStartX = UIHelper.GetAdjustValue(-1020f, -740f);
        InitializePetHead();
        selectFrame.transform.localPosition = new Vector3(petHeadStartX, petHeadStartY, 0);
        // The panel opens on key 1 while the frame sits on the first head and petModelList[0] is
        // shown, so these match only if key 1 comes first in the dictionary's order.
        petInfoUI.GetComponent<PetInfoUI>().AssignPetInfo(PetManager.SharedInstance.AllPetInfo[1]);
        Transform petModelParent = GameObject.Find("PetModels").transform;
        foreach (KeyValuePair<int, PetInfo> petInfo in PetManager.SharedInstance.AllPetInfo)
        {
            string modelName = "Pet_" + petInfo.Value.PetID.ToString();
            // Models are looked up by the name "Pet_" plus the ID and stored in dictionary order;
            // PetHeadClick reads them back by key minus 1.
            petModelList.Add(petModelParent.FindChild(modelName).gameObject);
        }
        petModelList[0].SetActive(true);
    }

    private void ClosePage(GameObject button)
    {
        GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        // Unity calls OnEnable before Start, so availability is updated before the heads are first
        // built, and again each time the page reopens.
        PetManager.SharedInstance.TrySetAvailable();
    }

    public void RefreshPetHeadUI(PetInfo petInfo)
    {
        // The head for PetID 3 is petHeads[2]; an ID outside 1..Count throws an index error.
        GameObject petHead = petHeads[petInfo.PetID - 1];
        if (petInfo.IsPetAvailable)
        {
            petHead.transform.FindChild("lock").gameObject.SetActive(false);
            petHead.GetComponent<UISprite>().spriteName = PetUIUtil.GetPetHeadSpriteName(petInfo.PetID);
            petHead.GetComponent<UIButton>().normalSprite = PetUIUtil.GetPetHeadSpriteName(petInfo.PetID);
        }
        else
        {
            petHead.transform.FindChild("lock").gameObject.SetActive(true);
            // A locked head uses the same sprite name with a "_1" suffix, on both the sprite and
            // the button's normal state.
            petHead.GetComponent<UISprite>().spriteName = PetUIUtil.GetPetHeadSpriteName(petInfo.PetID) + "_1";
            petHead.GetComponent<UIButton>().normalSprite = PetUIUtil.GetPetHeadSpriteName(petInfo.PetID) + "_1";
        }
    }

    public void InitializePetHead()
    {
        petHeads = new GameObject[PetManager.SharedInstance.AllPetInfo.Count];
        int index = 0;
        foreach (KeyValuePair<int, PetInfo> petInfoPair in PetManager.SharedInstance.AllPetInfo)
        {
            PetInfo petInfo = petInfoPair.Value;
            GameObject petHead = Instantiate(petHeadPrefab);
            if (petInfo.IsPetAvailable)
            {
                petHead.transform.FindChild("lock").gameObject.SetActive(false);
                petHead.GetComponent<UISprite>().spriteName = PetUIUtil.GetPetHeadSpriteName(petInfoPair.Key);
                petHead.GetComponent<UIButton>().normalSprite = PetUIUtil.GetPetHeadSpriteName(petInfoPair.Key);
            }
            else
            {
                petHead.transform.FindChild("lock").gameObject.SetActive(true);
                petHead.GetComponent<UISprite>().spriteName = PetUIUtil.GetPetHeadSpriteName(petInfoPair.Key) + "_1";
                petHead.GetComponent<UIButton>().normalSprite = PetUIUtil.GetPetHeadSpriteName(petInfoPair.Key) + "_1";
            }
            petHead.transform.SetParent(petHeadParentTransfrom);
            petHead.transform.localScale = new Vector3(1f, 1f, 1f);
            // Heads sit in one row 200 units apart; the third head (index 2) is at petHeadStartX +
            // 400, y -527.
            petHead.transform.localPosition = new Vector3(petHeadStartX + petHeadXSpacing * index, petHeadStartY, 0);
            // PetHeadClick parses the key back from this name, so the "petHead" prefix must stay
            // exactly seven characters.
            petHead.name = "petHead" + petInfoPair.Key.ToString();
            petHead.transform.FindChild("frame").gameObject.GetComponent<UISprite>().spriteName = HeroUIUtil.GetHeadFrameSpriteName(petInfo.PetGrade);
            UIEventListener.Get(petHead).onClick += PetHeadClick;
            index++;
            // Storage is by key minus 1, not by loop index, matching RefreshPetHeadUI's lookup.
            petHeads[petInfoPair.Key - 1] = petHead;
        }
    }

    void PetHeadClick(GameObject button)
    {
        GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
        selectFrame.SetActive(true);
        // Skips the 7-character "petHead" prefix, so "petHead12" gives 12, which is used both as
        // the dictionary key and, minus 1, as the model index.
        int index = int.Parse(button.name.Substring(7, button.name.Length - 7));
        selectFrame.transform.localPosition = button.transform.localPosition;
        petInfoUI.GetComponent<PetInfoUI>().AssignPetInfo(PetManager.SharedInstance.AllPetInfo[index]);
        // All models are hidden first so only the clicked pet's model stays active.
        HideAllModels();
        petModelList[index - 1].SetActive(true);
    }

    private void HideAllModels()
    {
        for (int i = 0; i < petModelList.Count; i++)
        {
            petModelList[i].SetActive(false);
        }
    }
}
