/*
 * Drives a ground BaseMonster that shoots at its current target once every current hero is in its
 * target list. Once it has targets and is within 3 units of the princess, it switches to melee for
 * good. Update runs the inherited logic first, then checks melee, shooting start and the shot
 * timer. Shoot plays the clip, and Shoot2 runs after shootanidelay, sends a new bullet its target
 * and damage, then picks the next target through ShootFindAttackTarget.
 */
using UnityEngine;
using System;

////////////////////////Monster Controler////////////////
public class GroupShootMonster : BaseMonster
{
    [SerializeField]
    private GameObject bullet;
    [SerializeField]
    private Transform bulletT;
    [SerializeField]
    private AudioSource shoots;

    private bool isShooting = false;
    private float shootCD;
    private float shootTime = 0;
    /// <summary>
    /// Seconds from the start of the shoot clip to the bullet spawn.
    /// </summary>
    public float shootanidelay;
    /// <summary>
    /// Once melee starts, isShooting and shootTrigger are both false, so shooting stays off until
    /// the isReset branch clears this.
    /// </summary>
    private bool isStartAttack = false;
    private bool shootTrigger = true;

    void Start()
    {
        base.Start();
        shootCD = (float)atkCD;
        // Fits one shoot clip into a cooldown: with atkCD 2 and a 1 s clip, the speed is 0.5.
        _animation["shoot"].speed = _animation["shoot"].length / shootCD;
    }

    void Update()
    {
        if (isReset)
        {
            isReset = false;

            isShooting = false;
            shootTrigger = true;
            shootTime = 0;
            isStartAttack = false;
        }
        base.Update();

        if(!isInitialized)
        {
            return;
        }
        if (princess.tag.Equals("Alive"))
        {
            // Checked before shooting, and the return skips the shot timer on the frame melee
            // starts.
            if (!isStartAttack && attackTargetList.Count > 0 && Vector3.Distance(transform.position, princess.transform.position) <= 3)
            {
                Debuger.Log("Start Melee --------------------");
                isShooting = false;
                isStartAttack = true;
                shootTrigger = false;
                MeleeStartAttack();
                return;
            }
            // Shooting starts only once the list is non-empty and holds as many entries as
            // curHeroCount.
            if (!isDie && shootTrigger && attackTargetList.Count > 0 && attackTargetList.Count == GameHeroManager.SharedInstance.curHeroCount)
            {
                Debuger.Log("Trigger Shoot Attack -------------------");
                shootTrigger = false;
                isShooting = true;
                ShootStartAttack();
            }

            if (!isDie && isShooting)
            {
                // shootTime starts at 0, so the first shot comes one frame after shooting starts,
                // then roughly every shootCD seconds.
                if (shootTime < 0)
                {
                    shootTime = shootCD;
                    Shoot();
                }
                else
                {
                    shootTime -= Time.deltaTime;
                }
            }
        }
    }

    private void Shoot()
    {
        if (isDie)
        {
            return;
        }
        PlayAni("shoot");
        Invoke("Shoot2", shootanidelay);
    }

    private void Shoot2()
    {
        // A Shoot2 still pending when melee takes over does nothing, because isShooting is false
        // by then.
        if (isShooting && !isDie)
        {
            if (attackTarget && attackTarget.tag.Equals("Alive"))
            {
                shoots.Play();
                Quaternion q = Quaternion.identity;
                q.eulerAngles = new Vector3(0, 0f, 0);
                GameObject tmp = (GameObject)Instantiate(bullet,
                    new Vector3(bulletT.position.x, bulletT.position.y, 0), q);
                tmp.SetActive(true);
                tmp.SendMessage("StartMove", attackTarget);
                tmp.SendMessage("SetDamage", damage);
            }

            if (!isDie)
            {
                // Retargets after every shot attempt, including when the current target was gone
                // or not Alive and no bullet was fired.
                ShootFindAttackTarget();
            }
        }
    }
}
