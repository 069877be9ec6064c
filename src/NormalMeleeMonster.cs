/*
 * Extends BaseMonster with a one-time melee attack. The attack starts once the attack target list
 * is non-empty and its size matches the current hero count.
 */
using UnityEngine;

public class NormalMeleeMonster : BaseMonster
{
	bool isStartAttack;

	void Update ()
	{
		// The reset flag lets a reused monster start its attack again.
		if (isReset) {
			isReset=false;
			isStartAttack=false;
 		}
		
		base.Update ();
		if(!isInitialized)
		{
			return;
		}
		if(!isStartAttack)
		{
			if(attackTargetList.Count > 0 && this.attackTargetList.Count == GameHeroManager.SharedInstance.curHeroCount)
			{
				isStartAttack=true;
			MeleeStartAttack();
			
			}
		}

	}
}
