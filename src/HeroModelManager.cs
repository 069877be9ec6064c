/*
 * Moves a hero camera over 3D hero models and spawns a level-up effect on them. Awake derives one
 * camera spot per entry of HeroModelsInOrder, and Start finds children H_0 to H_19. ShowHero then
 * places the camera at a fixed offset from a found model.
 */
using UnityEngine;

public class HeroModelManager : MonoBehaviour 
{
	public GameObject[] HeroModelsInOrder;

	private Vector3[] HeroModelPositions;
	private Transform[] heroModels = new Transform[20];
	[SerializeField]
	private Transform heroCameraTransform;

	[SerializeField]
	private Camera _heroCamera;
	private static HeroModelManager instance;
	public static HeroModelManager SharedInstance
	{
		get
		{
			if(null == instance)
			{
				instance = GameObject.Find("HeroModelManager").GetComponent<HeroModelManager>();
			}
			return instance;
		}
	}

	private Object lvupFx;
	private bool isFxing = false;

	void Awake()
	{
		HeroModelPositions = new Vector3[HeroModelsInOrder.Length];
		for(int i = 0; i < HeroModelsInOrder.Length; i++)
		{
			// Each camera spot keeps its model's local x with fixed y 1.15 and z -2.3, e.g. a
			// model at x 4 gives (4, 1.15, -2.3).
			HeroModelPositions[i] = new Vector3(HeroModelsInOrder[i].transform.localPosition.x, 1.15f, -2.3f);
		}
		lvupFx = Resources.Load ("lvupFx");
	}
	// Use this for initialization
	void Start () 
	{
		FindModels();
	}


	public void FocusOnHeroModel(int heroID)
	{
		heroCameraTransform.localPosition = HeroModelPositions[heroID];
	}


	private void FindModels()
	{
		for(int i = 0; i < 20; i++)
		{
			// If no child is named H_i, that slot stays null.
			Transform model = gameObject.transform.FindChild("H_" + i);
			heroModels[i] = model;
		}
	}

	private Transform GetModel(int id)
	{
		return heroModels[id];
	}

	public void ShowHero(int heroID)
	{
		heroCameraTransform.localPosition = GetModel(heroID).localPosition + new Vector3(0, 1.15f, -2.3f);
	}


	public void LevelUpFx(int heroID)
	{
		// Allows only one effect per second: isFxing blocks further calls until FxOff runs through
		// Invoke one second later.
		if(isFxing)
		{
			return;
		}
		isFxing = true;
		Instantiate(lvupFx,GetModel(heroID).position + new Vector3(0,0.5f,-0.6f), Quaternion.identity);
		Invoke("FxOff", 1);

	}
	private void FxOff()
	{
		isFxing = false;
	}

}
