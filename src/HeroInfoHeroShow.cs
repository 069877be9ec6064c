/*
 * Builds the display models for the hero info screen. A coroutine instantiates one hidden model
 * per hero in HeroManager.AllHeroInfo under this object, plus a second super model for heroes that
 * have an artifact, and sets a completion flag at the end. Models are named HeroShow_<id> and
 * Super_HeroShow_<id> and placed with each hero's show position, rotation and uniform scale, so
 * HeroManager must be initialized first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroInfoHeroShow : MonoBehaviour 
{
    #region 静态
    private static HeroInfoHeroShow instance;

    public static HeroInfoHeroShow SharedInstance
    {
        get
        {
            if (instance == null)
            {
                // Found lazily by object name on first use; a scene without HeroModelsInHeroInfoUI
                // makes GetComponent throw on the null result.
                instance = GameObject.Find("HeroModelsInHeroInfoUI").GetComponent<HeroInfoHeroShow>();
            }
            return instance;
        }
    }
    #endregion

    public bool HeroInfoModelLoadComplete {get; private set;}

    void Start () 
    {

    }

    void Update () {
        
    }

    public void LoadHeroInfoModels()
    {
        // Returns at once while the coroutine keeps working, so callers should poll
        // HeroInfoModelLoadComplete rather than expect the models right away.
        StartCoroutine(CreateHeroModels());
    }

    IEnumerator CreateHeroModels()
    {
        foreach(var key in HeroManager.SharedInstance.AllHeroInfo)
        {
            HeroInfo heroInfo = key.Value;

            #region load normal model and add script
            string keyNormal = "HeroShow_"+heroInfo.HeroID.ToString();

            //创建英雄模型
            Object assetDataNormal = HeroResourceManager.SharedInstance.GetHeroObject(heroInfo.HeroID,false);
            // Models start inactive with HeroShow enabled, so the animation cycle begins from
            // HeroShow.OnEnable once something activates the object.
            GameObject heroNormal = (GameObject)Object.Instantiate(assetDataNormal);
            heroNormal.name = keyNormal;
            heroNormal.transform.SetParent(this.transform);
            //设置位置
            heroNormal.transform.localPosition = heroInfo.HeroShowPosition;
            heroNormal.transform.localRotation = Quaternion.Euler(heroInfo.HeroShowRotation);
            heroNormal.transform.localScale = new Vector3(heroInfo.HeroShowScale,heroInfo.HeroShowScale,
                heroInfo.HeroShowScale);
            //禁用
            heroNormal.SetActive(false);
            //启用动画
            heroNormal.GetComponent<HeroShow>().enabled = true;

            #endregion
            if(heroInfo.Artifact!=null)
            {
                //继承技能有时需要使用超级英雄模型
                string keySuper = "Super_HeroShow_"+heroInfo.HeroID.ToString();

                //创建英雄模型
                Object assetDataSuper = HeroResourceManager.SharedInstance.GetHeroObject(heroInfo.HeroID,true) as GameObject;
                GameObject superHero = (GameObject)Object.Instantiate(assetDataSuper);
                superHero.name = keySuper;
                superHero.transform.SetParent(this.transform);
                //设置位置
                superHero.transform.localPosition = heroInfo.HeroShowPosition;
                superHero.transform.localRotation = Quaternion.Euler(heroInfo.HeroShowRotation);
                superHero.transform.localScale = new Vector3(heroInfo.HeroShowScale,heroInfo.HeroShowScale,
                    heroInfo.HeroShowScale);
                //禁用
                superHero.SetActive(false);
                //启用动画
                superHero.GetComponent<HeroShow>().enabled = true;

            }

            // The short wait after each hero spreads the instantiation over frames; the flag below
            // turns true only after the last hero.
            yield return new WaitForSeconds(0.01f);
        }
        HeroInfoModelLoadComplete = true;
    }


}
