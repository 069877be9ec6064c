/*
 * Loads numbered name fragments from a text asset into three pools, plus a list of forbidden
 * words, then builds random names by joining two fragments. GenerateARandomName picks one of four
 * pairing modes and never repeats the previous mode twice in a row. Keys in each pool must run 1
 * to Count, because every mode draws keys with Random.Range(1, Count + 1).
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomNameManager : MonoBehaviour 
{
	private static RandomNameManager instance;  
	
	public static RandomNameManager SharedInstance
	{
		get
		{
			if (instance == null) {
				instance = GameObject.Find("RandomNameManager").GetComponent<RandomNameManager>();
			}
			return instance;
		}
	}
	
	
	public Dictionary<int,string> WesternPart{get;private set;}
	public Dictionary<int,string> EasternMalePart{get;private set;}
	public Dictionary<int,string> EasternFemalePart{get;private set;}
	public List<string> ForbiddenString{get;private set;}
	
	int lastGenerateMode;
	
	void Awake () 
	{
		WesternPart = new Dictionary<int, string>();
		EasternMalePart = new Dictionary<int, string>();
		EasternFemalePart = new Dictionary<int, string>();
		ForbiddenString = new List<string>();
	}
	// Use this for initialization
	void Start()
	{		
	}
	
	// Update is called once per frame
	void Update() 
	{

	}
	
	/// <summary>
	/// The first two rows are skipped. The third column selects the pool: "1" western, "2" eastern
	/// male, "3" eastern female; any other value drops the row. Dictionary.Add throws on a repeated
	/// number within one pool.
	/// </summary>
	public void InitializeAllRandomNameInfo()
	{
		var thebundle = WwwDataManager.instance.GetDataAssetBundle("text.data");
		TextAsset textinfos = thebundle.LoadAsset(DataPath.RandomNameInfoPath,typeof(TextAsset)) as TextAsset;
		string[] splitrow = FileHelper.ReadTextByRow(textinfos);
		
		for(int i = 2; i < splitrow.Length; i++)
		{
			string n = splitrow[i];
			string[] datas = n.Split(',');
			int thenumber = FileHelper.ParseInt(datas[0]);
			string thename = datas[1];
			string thestring = datas[2];
			switch(thestring)
			{
			case "1":
			WesternPart.Add(thenumber,thename);
				break;
			case "2":
			EasternMalePart.Add(thenumber,thename);
				break;
			case "3":
			EasternFemalePart.Add(thenumber,thename);
				break;
			case "0":
				break;
			}
		}
		
		InitializeAllForbiddenStrings();
	}
	
	public void InitializeAllForbiddenStrings()
	{
		var thebundle = WwwDataManager.instance.GetDataAssetBundle("text.data");
		TextAsset textinfo = thebundle.LoadAsset(DataPath.ForbiddenNameInfoPath,typeof(TextAsset)) as TextAsset;
		
		string alltext = textinfo.ToString();
		string[] words = alltext.Split(',');
		
		foreach(string theword in words)
		{
			ForbiddenString.Add(theword);
		}
	}
	
	public string GenerateARandomName()
	{
		// The integer Random.Range excludes its maximum, so modes are 0 to 3. A repeat of the last
		// mode steps down one, wrapping 0 to 3; for example, last 2 and roll 2 gives 1.
		// lastGenerateMode starts at 0, so a first roll of 0 becomes 3.
		int currentGenerateMode = Random.Range(0,4);
		if(currentGenerateMode == lastGenerateMode)
		{
			if(currentGenerateMode == 0)
			{
				currentGenerateMode = 3;
			}
			else
			{
				currentGenerateMode = lastGenerateMode-1;
			}
		}
		lastGenerateMode = currentGenerateMode;
		switch(currentGenerateMode)
		{
		case 0:
			return GenerateInMode0();
		case 1:
			return GenerateInMode1();
		case 2:
			return GenerateInMode2();
		case 3:
			return GenerateInMode3();
		}
		return "一个错误";
	}
	
	public string GenerateInMode0()
	{
		string fname = string.Empty;
		string lname = string.Empty;
		
		int ran1 = Random.Range(1,WesternPart.Count+1);
		int ran2 = Random.Range(1,WesternPart.Count+1);
		
		fname = WesternPart[ran1];
		lname = WesternPart[ran2];
		
		return fname + "·" + lname;
	}
	
	/// <summary>
	/// Both branches pair a western first part with an eastern male part. The join roll then gives
	/// plain concatenation, reversed concatenation, or a dot-joined name, the last on two of its
	/// four values.
	/// </summary>
	public string GenerateInMode1()
	{
		int ran = Random.Range(0,2);
		
		string fname = string.Empty;
		string lname = string.Empty;
		
		if(ran == 0)
		{
			int randomValue1 = Random.Range(1,WesternPart.Count+1);
			int randomValue2 = Random.Range(1,EasternMalePart.Count+1);
			
		
			fname = WesternPart[randomValue1];
			lname = EasternMalePart[randomValue2];
		}
		else if(ran == 1)
		{
			int randomValue1 = Random.Range(1,WesternPart.Count+1);
			int randomValue2 = Random.Range(1,EasternMalePart.Count+1);
						 
		
			fname = WesternPart[randomValue1];
			lname = EasternMalePart[randomValue2];
		}
		
		int totalname = Random.Range(0,4);
		if(totalname == 0)
			return fname+lname;
		else if(totalname == 1)
			return lname+fname;
		else if(totalname == 2 || totalname == 3)
			return fname +"·"+lname;
		else
			return "一个错误";
		
	}
	
	public string GenerateInMode2()
	{
		int randomValue1 = Random.Range(1,EasternMalePart.Count+1);
		int randomValue2 = Random.Range(1,EasternMalePart.Count+1);
		
		string fname = EasternMalePart[randomValue1];
		string lname = EasternMalePart[randomValue2]; 
		
		return fname + lname;
	}
	
	public string GenerateInMode3()
	{
		int randomValue1 = Random.Range(1,EasternFemalePart.Count+1);
		int randomValue2 = Random.Range(1,EasternFemalePart.Count+1);
		
		string fname = EasternFemalePart[randomValue1];
		string lname = EasternFemalePart[randomValue2]; 
		
		return fname + lname;
	}
	
	/// <summary>
	/// Substring match against every entry, so this is true if any forbidden word appears anywhere
	/// in s.
	/// </summary>
	public bool IsNameContainForbiddenWord(string s)
	{
		bool iscontain = false;
		for(int i = 0; i < ForbiddenString.Count;i++)
		{
			if(s.Contains(ForbiddenString[i]))
				iscontain = true;
		}
		return iscontain;
	}
}
