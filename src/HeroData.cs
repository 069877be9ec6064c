/*
 * Holds a compact snapshot of a hero: ids, level, grade, rank and the ids of its three equipment
 * slots. It can be filled from a HeroInfo or from raw values, written to a '#'-separated save
 * string, and read back from that string. It can also roll random level, rank and gear for a given
 * contest grade.
 */
using System;
using UnityEngine;

public class HeroData
{
	public HeroData ()
	{
	}
	public int HeroID{ get; private set; }
	public int HeroLevel{ get; private set; }
	public Grade HeroGrade{ get; private set; }
	public int HeroRank{ get; private set; }
	public int WeaponID{ get; private set; }
	public int ArmourID{ get; private set; }
	public int RingID{ get; private set; }
	public void SetHeroData (HeroInfo heroInfo)
	{
		this.HeroID = heroInfo.HeroID;
		this.HeroLevel = heroInfo.HeroLevel;
		this.HeroGrade = heroInfo.HeroGrade;
		this.HeroRank = heroInfo.HeroRank;
		// An empty equipment slot is stored as -1.
		this.WeaponID = heroInfo.CurrentWeapon != null ? heroInfo.CurrentWeapon.EquipmentID : -1;
		this.ArmourID = heroInfo.CurrentArmour != null ? heroInfo.CurrentArmour.EquipmentID : -1;
		this.RingID = heroInfo.CurrentRing != null ? heroInfo.CurrentRing.EquipmentID : -1;
	}
	public void SetHeroData (int heroID, int heroLevel, Grade heroGrade, int heroRank, int weaponID, int armourID, int ringID)
	{
		this.HeroID = heroID;
		this.HeroLevel = heroLevel;
		this.HeroGrade = heroGrade;
		this.HeroRank = heroRank;
		this.WeaponID = weaponID;
		this.ArmourID = armourID;
		this.RingID = ringID;
	}
	/// <summary>
	/// Example: hero 5, level 10, grade name G, rank 2, weapon 7, no armour, ring 44 gives
	/// "5#10#G#2#7#-1#44".
	/// </summary>
	public string BuildSaveKey ()
		{
		//heroid#level#grade#rank#weaponid#armourid#ringid
		return this.HeroID.ToString () +
		"#" + this.HeroLevel.ToString () +
		"#" + this.HeroGrade.ToString () +
		"#" + this.HeroRank.ToString () +
		"#" + this.WeaponID.ToString () +
		"#" + this.ArmourID.ToString () +
		"#" + this.RingID.ToString ();
			
		}
	/// <summary>
	/// An empty string leaves every field unchanged. A non-empty string needs at least seven parts.
	/// Numeric parts that fail to parse become 0 through ParseInt.
	/// </summary>
	public void ResolveHeroData (string heroDataString)
	{
			//heroid#level#grade#rank#weaponid#armourid#ringid
		if (heroDataString != string.Empty) {
			string[] strs = heroDataString.Split ('#');
			int heroID = FileHelper.ParseInt (strs [0]);
			int level = FileHelper.ParseInt (strs [1]);
			// The grade is saved through the enum's ToString, so Enum.Parse reads it back.
			Grade grade = (Grade)System.Enum.Parse (typeof(Grade), strs [2]);
			int rank = FileHelper.ParseInt (strs [3]);
			int weaponID = FileHelper.ParseInt (strs [4]);
			int armourID = FileHelper.ParseInt (strs [5]);
			int ringID = FileHelper.ParseInt (strs [6]);
			this.SetHeroData (heroID, level, grade, rank, weaponID, armourID, ringID);
		}
	}
	/// <summary>
	/// Leaves HeroID and HeroGrade untouched. Integer Random.Range excludes its upper bound. For a
	/// grade value of 2 this gives level 2 to 5, rank 1 to 3, armour id 27 to 32 and ring id 45 to
	/// 49.
	/// </summary>
	public void CreateRandomHeroData (ContestGrade grade, int WeaponID)
	{
			HeroLevel = UnityEngine.Random.Range ((int)grade, 3 * (int)grade);
			HeroRank = UnityEngine.Random.Range (1, 4);		
			this.WeaponID = WeaponID;
			ArmourID = UnityEngine.Random.Range (2 * (int)grade + 23, 2 * (int)grade + 23 + 6);
			RingID = UnityEngine.Random.Range ((int)grade + 43, (int)grade + 43 + 5);
		
	}
}
