/*
 * Instantiates one hidden display model per loaded pet as a child of this object, spread over a
 * coroutine, and sets PetModelLoadComplete after the last one. It reads PetManager.AllPetInfo, so
 * pet data must already be loaded when LoadPetInfoModels is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PetModelLoader : MonoBehaviour {

	private static PetModelLoader instance;
	public static PetModelLoader SharedInstance
	{
		get
		{
            if (instance == null)
			{
				// Finds the scene object named "PetModels", not "PetModelLoader".
				instance = GameObject.Find("PetModels").GetComponent<PetModelLoader>();
			}
			return instance;
		}
	}

	#region 基本属性
	public bool PetModelLoadComplete {
		get;
		private set;
	}
	#endregion
	
	#region 初始化
    // Use this for initialization
    void Start()
    {

    }
	
	// Update is called once per frame
	void Update () {
	
	}
	#endregion
	
	#region 模型加载
    public void LoadPetInfoModels()
    {
        StartCoroutine(CreatePetInfoModels());

    }

    private IEnumerator CreatePetInfoModels()
    {
        foreach (PetInfo petInfo in PetManager.SharedInstance.AllPetInfo.Values)
        {
            // Each model is named "Pet_" plus its id, for example "Pet_3".
            string petName = "Pet_" + petInfo.PetID;
          
			Object assetDataNormal = HeroResourceManager.SharedInstance.GetPetObject(petInfo.PetID);
			GameObject pet = (GameObject)Instantiate(assetDataNormal);
            pet.name = petName;
            pet.transform.SetParent(transform);
            pet.transform.localPosition = new Vector3(0f, -0.5f, 0);
            pet.transform.localRotation = Quaternion.Euler(new Vector3(0, 120, 0));
            pet.transform.localScale = new Vector3(1, 1, 1);
			// The prefab must carry a FlyPet component. It is disabled so the display copy does
			// not run that behaviour.
			pet.GetComponent<FlyPet>().enabled=false;

            // Layer 20 is applied to the whole hierarchy while the object is still active, before
            // SetActive(false).
            SetLayer(pet, 20);
            pet.SetActive(false);
			
			// The short wait between pets spreads instantiation across frames.
			yield return new WaitForSeconds(0.01f);
			
        }
        PetModelLoadComplete = true;
    }


    void SetLayer(GameObject obj, int layID)
    {
        obj.layer = layID;
        // The result includes obj itself. The default overload skips inactive children.
        Transform[] allchildren = obj.GetComponentsInChildren<Transform>();
        for (int i = 0; i < allchildren.Length; i++)
        {
            allchildren[i].gameObject.layer = layID;
        }
    }
	#endregion
}
