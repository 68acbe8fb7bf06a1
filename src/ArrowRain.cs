/*
 * Area attack that, once Init is called, hits every enemy GameManager finds within 8 units
 * immediately and then every 0.5 seconds until the object is disabled.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ArrowRain : MonoBehaviour {

    private float damageMin;
    private float damageMax;
    public void Init(float pDamgeMin, float pDamageMax)
    {
        damageMin = pDamgeMin;
        damageMax = pDamageMax;
        InvokeRepeating("Attack", 0, 0.5f);
        AudioManager.PlaySound("bow");
    }

    private void Attack()
    {
        if (GameManager.instance != null)
        {
            List<Character> listEnemy = GameManager.instance.FindAllEnemy(transform.position, 8f);
            for (int i = 0; i < listEnemy.Count; i++)
            {
                // Each enemy gets its own random roll between the two damage bounds.
                listEnemy[i].GetHit(UnityEngine.Random.Range(damageMin, damageMax));
               
            }
        }
    }

    void OnDisable()
    {
        base.CancelInvoke();
        AudioManager.StopTheme("bow");
    }
}
