/*
 * Ranged enemy whose health, experience, damage and coins come from a level field (0 to 3); it
 * attacks with a bow animation and fires a pooled Arrow along the release point's facing.
 */
using UnityEngine;
using PathologicalGames;

public class SkeArcher01 : Enemy
{

  public Transform slashPoint;
  public int level;
  public override void InitProperties ()
  {
    base.InitProperties ();
    // Example: level 2 gives 300 health, 400 exp, 30 damage and 25 to 34 coins; any level outside
    // 0 to 3 falls to the default case, which leaves coinValue as base.InitProperties set it.
    switch (level) {
	case 0:
	  health = 100;
	  expGaint = 150;
	  damage = 10;
	  coinValue = Random.Range (10, 15);
	  break;
	case 1:
      health = 200;
      expGaint = 250;
      damage = 20;
      coinValue = Random.Range (15, 25);
      break;
	case 2:
      health = 300;
      expGaint = 400;
      damage = 30;
      coinValue = Random.Range (25, 35);
      break;
	case 3:
      health = 500;
      expGaint = 600;
      damage = 50;
      coinValue = Random.Range (35, 50);
      break;
	default:
      health = 100;
      expGaint = 50;
      damage = 10;
      break;
    }
    sizeRadius = 0.5f;

    speed = 1;

    searchingRange = 10;
    attackRange = 5;
    attackRate = 4;
  }
  //Dang tan cong
  protected override void Attack ()
  {
    anim.Play ("fire_bow");
  }
  private void ActiveArrow ()
  {
    bullet.SetActive (true);
  }

  private void DeactiveArrow ()
  {
  }

  public override void AttackActive ()
  {
    DeactiveArrow ();
    Transform arrow = PoolManager.Pools ["GamePool"].Spawn ("Arrow", slashPoint.position, Quaternion.identity);
    // The aim point follows slashPoint.forward unflattened, so any tilt of the release point
    // carries into the shot.
    Vector3 targetPoint = slashPoint.position + slashPoint.forward;
    arrow.GetComponent<Bullet> ().Init (damage, damage, 10, targetPoint);
  }

  protected override void EnterState ()
  {
    base.EnterState ();
    if (state != Character.State.ATTACK) {
      DeactiveArrow ();
    } else {
      // Entering ATTACK sets attackTime 0.6 seconds ahead.
      attackTime = Time.time + 0.6f;
    }
    
  }

}
