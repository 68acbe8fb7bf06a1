/*
 * Once started, a skill object hits every enemy within 5 units of itself once per second until it
 * is disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class IceSkill1Controller : MonoBehaviour
{
  private float damge;
  public void  Init(float pDamge)
  {
    damge = pDamge;
    // The first hit lands at once (delay 0), then one per second, all with the damage given here.
    InvokeRepeating("Attack",0,1);
  }
  private void Attack()
  {
    if(GameManager.instance!=null)
    {
      List<Character> allEnenmy = GameManager.instance.FindAllEnemy(transform.position,5);
    for(int i=0;i<allEnenmy.Count;i++)
    {
      allEnenmy[i].GetHit(damge);
    }
    }
  }
  void  OnDisable()
  {
    // Stops the repeating hits, so a disabled or pooled object deals no further damage.
    CancelInvoke();
  }
}
