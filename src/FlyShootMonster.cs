/*
 * Drives a flying BaseMonster that acts only while the princess is tagged Alive. It moves +x at
 * 0.6 × run speed while 0 to 11 units ahead of her in x, and once within 12 units starts firing on
 * a fixed cooldown. Each shot plays the shoot clip, then Shoot2 spawns a bullet 0.6 s later and
 * passes it the monster's damage.
 */
using UnityEngine;
using System;

////////////////////////Monster Controler////////////////
public class FlyShootMonster : BaseMonster 
{
    [SerializeField]
    private GameObject bullet;
    [SerializeField]
    private Transform bulletT;
    [SerializeField]
    private AudioSource shoots;

    private bool isShooting=false;
    private float shootTime = 0;
    /// <summary>
    /// A one-time switch into shooting: it clears once the monster is within 12 units, and the
    /// isReset branch sets it again.
    /// </summary>
    private bool shootTrigger = true;
    /// <summary>
    /// Starts at 1 s, and the isReset branch later replaces it with atkCD.
    /// </summary>
    float shootCD = 1f;
    private float speed = GameSceneSetting.RunSpeed * 0.6f;

    private void Start()
    {


        base.Start();

        // Fits one shoot clip into shootCD seconds: with shootCD 1, a 0.8 s clip gets speed 0.8.
        _animation["shoot"].speed = _animation["shoot"].length / shootCD;
        
        // After base.Start, HP is cut to 30% and refilled.
        maxHP *= 0.3f;
        curHP = maxHP;
    }

    private void Update()
    {

        if (isReset == true)
        {
            isReset = false;

            isShooting = false;
            shootTrigger = true;
            shootTime = 0;
            shootCD = (float)atkCD;
        }
        base.Update();

        if (!isInitialized)
        {
            return;
        }
        if (princess.tag.Equals("Alive"))
        {

            //测试飞行怪
            if (transform.position.x - princess.transform.position.x< 11)
            {
                if (transform.position.x - princess.transform.position.x > 0)
                {
                    transform.Translate(speed * Time.deltaTime, 0, 0);
                }
            }
            if (shootTrigger)
            {
                if (transform.position.x - princess.transform.position.x< 12)
                {
                    shootTrigger = false;
                    isShooting = true;
                }
            }
            //End

            if (!isDie && isShooting)
            {
                // shootTime starts at 0, so the first shooting frame pushes it below 0 and the
                // next frame fires. After that, one shot comes every shootCD seconds plus about a
                // frame.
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
        Invoke("Shoot2", 0.6f);
    }

    private void Shoot2()
    {
        if (isDie)
        {
            return;
        }

        // A reset between Shoot and Shoot2 clears isShooting, so no bullet spawns.
        if (isShooting)
        {
            shoots.Play();
            Quaternion q = Quaternion.identity;
            q.eulerAngles = new Vector3(0, 0f, 0);
            GameObject tmp = (GameObject)Instantiate(bullet,
                new Vector3(bulletT.position.x, bulletT.position.y, 0), q);
            tmp.SetActive(true);
            tmp.SendMessage("SetDamage", damage);
        }
    }
}
