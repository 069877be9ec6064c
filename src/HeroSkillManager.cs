/*
 * Applies hero skill, artifact, item and endless-mode buff effects. It either adjusts shared
 * static rates on GameStateManager or raises static events that subscribers handle. Timed effects
 * schedule their own end with Invoke on this component. Artifact effects have no timer: each
 * ArtifactEffect needs a later ArtifactEffectEnd with the same ID and value to restore the rates.
 */
using UnityEngine;
using System;

public class HeroSkillManager : MonoBehaviour {
	private static HeroSkillManager instance;
	
	float regeEffectRate;
	
	bool isInvisible;
	
	public static event Action<SkillEffectType,float> TeamSkillEffectEvent;
	public static event Action<SkillEffectType,float> TeamSkillEffectEndEvent;

	public static event Action MaoZhuaGoldEvent;
	
	// Use this for initialization
	void Awake(){
		// Awake registers this component as the singleton; the getter's lookup by name is only a
		// fallback for calls made before Awake.
		instance = this;
	}
	void Start () {
	
	}
	
	public static HeroSkillManager SharedInstance {
        get {
			if(instance == null){
				instance = GameObject.Find ("HeroSkillManager").GetComponent<HeroSkillManager>();
			}
			return instance; 
        }
    }
	
	//普通技能效果
	public void NormalSkillEffect(int hid,float para){
		// Dispatches on the hero ID. para is an amount or a duration depending on the case, and
		// unlisted IDs do nothing.
		switch(hid){
			case 2:
				// Heal amounts scale by healSkillRate, which artifact 16 raises. For example, para
				// 100 at rate 1.2 heals 120.
				para *= GameStateManager.healSkillRate;
				
				Debuger.Log("Hero2 heal amount " + para);
				GameHeroManager.SharedInstance.HealHeroByAmount(para);
				break;
			case 7:
				if(MaoZhuaGoldEvent != null){
					MaoZhuaGoldEvent();
				}
				Debuger.Log("MaoZhuaGold Skill");
				break;
			case 8:
				para *= GameStateManager.healSkillRate;
				// Only the latest amount is kept. RegenerationEffectEnd subtracts that value ten
				// seconds later.
				regeEffectRate = para;
				GameStateManager.teamRegeRate += regeEffectRate;
                Invoke("RegenerationEffectEnd", 10);
				if(TeamSkillEffectEvent != null){
					TeamSkillEffectEvent(SkillEffectType.Regeneration,10);
				}
				break;
			case 12:
				// With more than one melee hero the super shield goes to the hero in position 1;
				// otherwise it goes to the princess.
				if(GameHeroManager.meleeCount>1){
					GameObject meleeHero = GameHeroManager.SharedInstance.GetHeroGameObjectByPositionNum(1);
					meleeHero.GetComponent<BasicHero>().SuperShieldEffect(para);
				}else {
					Princess.SharedInstance.SuperShieldEffect(para);
				}
				break;
			case 13:
                // Here para is the invisibility duration in seconds.
                Invoke("InvisibleEffectEnd", para);
				if(TeamSkillEffectEvent != null){
					TeamSkillEffectEvent(SkillEffectType.Invisible,para);
				}
				isInvisible = true;
				break;
			case 20:
				para *= GameStateManager.healSkillRate;
				
				if(TeamSkillEffectEvent != null){
					TeamSkillEffectEvent(SkillEffectType.LargeHeal,para);
				}
				break;
		}
	}
	
	public void InvisibleEffectEnd(){
		// The flag makes the end event fire once, whether the timer or MonsterDetect calls this
		// first.
		if(isInvisible){
			if(TeamSkillEffectEndEvent != null){
					TeamSkillEffectEndEvent(SkillEffectType.Invisible,0);
			}
			isInvisible = false;
		}
	}
	
	void RegenerationEffectEnd(){
		GameStateManager.teamRegeRate -= regeEffectRate;

			if(TeamSkillEffectEndEvent != null){
					TeamSkillEffectEndEvent(SkillEffectType.Regeneration,0);
			}
	}
	
	
	//神器效果
	public void ArtifactEffect(int heroID,float value){
		// Each case is undone by the matching case in ArtifactEffectEnd. The rate returns exactly
		// to where it was only when the same value is passed back.
		switch(heroID){
			case 0:
				GameStateManager.princessArtifactBuffOn = true;
                GameStateManager.teamAtkRate += value;
				break;
			case 1:
				GameStateManager.mageTeamAtkRate += value;
				
				break;
			case 5:
				if(TeamSkillEffectEvent != null){
					TeamSkillEffectEvent(SkillEffectType.AddWarriorHPAmount,value);
				}
				break;
			case 14:
				GameStateManager.acherTeamAtkRate += value;
				break;
			case 16:
				GameStateManager.healSkillRate += value;
				break;
			default:
				break;
		}
	}
	
	//神器效果结束
	public void ArtifactEffectEnd(int heroID,float value){
		switch(heroID){
			case 0:
				GameStateManager.princessArtifactBuffOn = false;
                GameStateManager.teamAtkRate -= value;
				break;
			case 1:
				GameStateManager.mageTeamAtkRate -= value;
				break;
			case 5:
				if(TeamSkillEffectEndEvent != null){
					TeamSkillEffectEndEvent(SkillEffectType.AddWarriorHPAmount,value);
				}
				break;
				case 14:
				GameStateManager.acherTeamAtkRate -= value;
				break;
			case 16:
				GameStateManager.healSkillRate -= value;
				break;
			default:
				break;
		}
	}
	
	void StartSkill1(){
	}
	
	//道具技能效果
	public void PropSkillEffect(PropType _propType){
		switch(_propType){
			case PropType.Magnet:
				GameStateManager.SharedInstance.StartAutoGold(0.2f);
				break;
			case PropType.DoubleDamage:
                // Adds 0.5 to teamAtkRate for 5 seconds, and DoubleDamageEnd removes the same 0.5.
                // Overlapping uses therefore stack and unwind one at a time.
                GameStateManager.teamAtkRate += 0.5f;
				float lastTime = 5;
				if(TeamSkillEffectEvent != null){
					TeamSkillEffectEvent(SkillEffectType.DoubleDamage,lastTime);
				}
				Invoke("DoubleDamageEnd",lastTime);
				break;
			case PropType.Shield:
				if(GameHeroManager.meleeCount>1){
					GameObject meleeHero = GameHeroManager.SharedInstance.GetHeroGameObjectByPositionNum(1);
					meleeHero.GetComponent<BasicHero>().ShieldEffect(100,5);
				}else {
					Princess.SharedInstance.ShieldEffect(100,5000);
				}
				break;
			case PropType.Regeneration:
				if(TeamSkillEffectEvent != null){
					TeamSkillEffectEvent(SkillEffectType.LargeHeal,0.1f);
				}
				break;
		}
	}
	
	void DoubleDamageEnd(){
        GameStateManager.teamAtkRate -= 0.5f;
	}
	
	public void EndlessModeRandomBuff(int buffID,float value){
		// Buff IDs come in pairs: 1 and 2 raise the HP rate, 3 and 4 the attack rate, 5 and 6 the
		// score rate. Other IDs are ignored, and nothing in this class reverses these increases.
		switch(buffID){
			case 1:
                GameStateManager.heroHPRate += value;
				break;
			case 2:
                GameStateManager.heroHPRate += value;
				break;
			case 3:
                GameStateManager.teamAtkRate += value;
				break;
			case 4:
                GameStateManager.teamAtkRate += value;
				break;
			case 5:
				GameStateManager.scoreRate += value;
				break;
			case 6:
				GameStateManager.scoreRate += value;
				break;
		}
	}
	
	/// <summary>
	/// The gold and exp buffs only add to their rates; this class never subtracts them.
	/// </summary>
	public void EndlessModeExtraGoldBuff(float value){
        GameStateManager.goldRate += value;
	}
	
	public void EndlessModeExtraExpBuff(float value){
        GameStateManager.expRate += value;
	}
}
