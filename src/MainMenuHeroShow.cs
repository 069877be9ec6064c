/*
 * Builds and places the hero models shown in the main menu. For each hero, the coroutine creates
 * one copy under this transform on layer 0 and one under heroModelsInFightUI on layer 17; the
 * second is also stored in FightUIHeroList. Each hero with an Artifact also gets an artifact
 * version of each copy, and all models start inactive. ResetHeroStand later hides this object's
 * children, then switches on and places by slot the models for the first five heroes of the fight
 * list. It finds children by the names CreateModel gives them.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuHeroShow : MonoBehaviour
{
    private static MainMenuHeroShow instance;

    [SerializeField]
    private Transform shadowPrefab;
    [SerializeField]
    private Transform heroModelsInFightUI;


    /// <summary>
    /// Slot i of the current fight list uses standPosition[i] and standRotation[i]; each array has
    /// five entries, matching the cap of 5 in ResetHeroStand.
    /// </summary>
    private Vector3[] standPosition = new Vector3[]
    {
         new Vector3(-0.031f,-0.7f,-6.27f),
         new Vector3(-0.66f,-0.63f,-5.8f),
         new Vector3(0.74f,-0.604f,-5.8f),
         new Vector3(-1.36f,-0.72f,-5.17f),
         new Vector3(1.44f,-0.62f,-5.17f)

    };

    private Vector3[] standRotation = new Vector3[]
    {
        new Vector3(0,148,0),
        new Vector3(0,143,0),
        new Vector3(0,145,0),
        new Vector3(-2.5f,150,0),
        new Vector3(0,152,0),
    };

    public static MainMenuHeroShow SharedInstance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("MainMenuHeroShow").GetComponent<MainMenuHeroShow>();
            }
            return instance;
        }
    }

    public bool ModelLoadComplete { get; private set; }
    public Dictionary<string, GameObject> FightUIHeroList { get; private set; }

    void Awake()
    {
        FightUIHeroList = new Dictionary<string, GameObject>();
    }

	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
	    
	}

    public void InitializeMainMenuHero()
    {
        StartCoroutine(CreateMainMenuHeroModels());
    }

    private IEnumerator CreateMainMenuHeroModels()
    {
        foreach (HeroInfo heroInfo in HeroManager.SharedInstance.AllHeroInfo.Values)
        {
            CreateModel(heroInfo, 0, transform,false);
            CreateModel(heroInfo, 17, heroModelsInFightUI,true);

            // Waits 0.01 s between heroes so the instantiation is spread over frames;
            // ModelLoadComplete turns true only after the last hero.
            yield return new WaitForSeconds(0.01f);
        }

        ModelLoadComplete = true;
    }

    private void CreateModel(HeroInfo heroInfo,int layID , Transform parent , bool addToList)
    {
        //创建英雄
        string n = "HeroShow_" + heroInfo.HeroID;
        UnityEngine.Object obj = HeroResourceManager.SharedInstance.GetHeroObject(heroInfo.HeroID,false);
        GameObject m = Instantiate(obj) as GameObject;
        // ResetHeroStand finds the menu copy by this exact name.
        m.name = n;
        m.transform.SetParent(parent);
        m.transform.localPosition = Vector2.zero;
        m.transform.localRotation = Quaternion.Euler(Vector3.zero);
        m.transform.localScale = new Vector3(1, 1, 1);
        SetLayer(m, layID);
        m.SetActive(false);
        m.GetComponent<HeroShow>().enabled = true;

        Transform s = Instantiate(shadowPrefab) as Transform;

        s.SetParent(m.transform);
        s.localPosition = Vector3.zero;
        s.localScale = new Vector3(0.1f, 0.1f, 0.1f);

        if (addToList)
        {
            // Dictionary.Add throws on a repeated key, so the fight-UI copies may be created only
            // once per hero.
            FightUIHeroList.Add("Hero_" + heroInfo.HeroID, m);
        }


        // The artifact model is built whenever Artifact is set, locked or not, so ResetHeroStand
        // can find it once IsUnlocked turns true.
        if (heroInfo.Artifact != null)
        {

            string super_n = "Super_HeroShow_" + heroInfo.HeroID;
            UnityEngine.Object super_obj = HeroResourceManager.SharedInstance.GetHeroObject(heroInfo.HeroID, true) as GameObject;
            GameObject super_m = Instantiate(super_obj) as GameObject;
            super_m.name = super_n;
            super_m.transform.SetParent(parent);
            super_m.transform.localPosition = Vector2.zero;
            super_m.transform.localRotation = Quaternion.Euler(Vector3.zero);
            super_m.transform.localScale = new Vector3(1, 1, 1);
            SetLayer(super_m, layID);
            super_m.SetActive(false);
            super_m.GetComponent<HeroShow>().enabled = true;

            Transform super_s = Instantiate(shadowPrefab) as Transform;

            super_s.SetParent(super_m.transform);
            super_s.localPosition = Vector3.zero;
            super_s.localScale = new Vector3(0.1f, 0.1f, 0.1f);

            if (addToList)
            {
                FightUIHeroList.Add("SuperHero_" + heroInfo.HeroID, super_m);
            }
        }
    }


    private void SetLayer(GameObject obj, int layID)
    {
        obj.layer = layID;
        // GetComponentsInChildren<Transform> also returns obj's own transform, so the root's layer
        // is set twice.
        foreach (Transform child in obj.GetComponentsInChildren<Transform>())
        {
            child.gameObject.layer = layID;
        }
    }


    private void HideAllHero()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject heroObject = transform.GetChild(i).gameObject;
            // Every child but the one named MainCamera is hidden; the camera is skipped so it
            // stays active.
            if (heroObject.name != "MainCamera")
            {
                heroObject.SetActive(false);
            }
        }
    }

    public void ResetHeroStand()
    {
        HideAllHero();

        // Stops at the shorter of the fight list and the five slots; e.g. with three heroes only
        // slots 0 to 2 are used and the rest stay hidden.
        for (int i = 0; i < HeroManager.SharedInstance.CurrentFightList.Count && i < 5; i++)
        {
            HeroInfo info = HeroManager.SharedInstance.CurrentFightList[i];
            // The artifact model is shown only when the artifact exists and is unlocked; e.g. slot
            // 2 puts the model at (0.74, -0.604, -5.8), turned 145 degrees on y.
            if(info.Artifact!=null && info.Artifact.IsUnlocked)
            {
                Transform hero = transform.FindChild("Super_HeroShow_" + info.HeroID);
                hero.localPosition = standPosition[i];
                hero.localRotation = Quaternion.Euler(standRotation[i]);
                hero.gameObject.SetActive(true);
            }
            else
            {
                Transform hero = transform.FindChild("HeroShow_" + info.HeroID);
                hero.localPosition = standPosition[i];
                hero.localRotation = Quaternion.Euler(standRotation[i]);
                hero.gameObject.SetActive(true);
            }


        }


    }



}
