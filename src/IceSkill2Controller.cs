/*
 * A skill object deals two area hits to all enemies within 5 units, at 1 and 3.5 seconds after
 * Init, unless it is disabled first.
 */
using UnityEngine;
using System.Collections.Generic;

public class IceSkill2Controller : MonoBehaviour
{
  private float damage;
  public void Init(float pDamage)
  {
    damage = pDamage;
    // Both calls are scheduled together, so hits fall at 1 s and then 3.5 s, in that order,
    // whatever order the lines appear in.
    Invoke("Inpact",3.5f);
    Invoke("Inpact",1);
  }

  private void Inpact()
  {
    if(GameManager.instance!=null)
    {
      List<Character> allEnenmy = GameManager.instance.FindAllEnemy(transform.position,5);
    for(int i=0;i<allEnenmy.Count;i++)
    {
      allEnenmy[i].GetHit(damage);
    }
    }
  }
  void  OnDisable()
  {
    // Cancels any hit still pending, so disabling the object before 3.5 s drops the second hit.
    CancelInvoke();
  }
}
