/*
 * Melee enemy with stats chosen by a level field; level 3 scales with the floor number, and its
 * attack deals damage when the animation's hit moment finds the target in range.
 */
using UnityEngine;
using PathologicalGames;

public class SkeWarrior01 : Enemy
{

  public Transform slashPoint;
  public int level;
  public override void InitProperties ()
  {
    base.InitProperties ();
    // Levels 0 and default leave percentHit as base.InitProperties set it, and default also leaves
    // coinValue unchanged.
    switch (level) {
	case 0:
	  health = 100;
	  expGaint = 50;
	  damage = 10;
	  coinValue = Random.Range (7, 13);
	  break;
	case 1:
      health = 300;
      expGaint = 200;
      damage = 20;
      coinValue = Random.Range (15, 20);
        percentHit = 90;
      break;
	case 2:
      health = 500;
      expGaint = 300;
      damage = 30;
      coinValue = Random.Range (20, 30);
        percentHit = 80;
      break;
	    case 3:
	       // Example: floor 5 gives 500 health, 300 exp, 40 damage and 25 to 29 coins; floor 0
	       // gives zero health and damage.
	       health = 100 * GameManager.floor;
            expGaint = 60 * GameManager.floor;
            damage = 8 * GameManager.floor;
    	    coinValue = Random.Range (5 * GameManager.floor, 6 * GameManager.floor);
            percentHit = 75;
        break;
	default:
      health = 100;
      expGaint = 50;
      damage = 10;
      break;
    }
    sizeRadius = 0.5f;
    speed = 1;
    attackRange = 1.5f;
    attackRate = 2;
  }
  //Dang tan cong
  protected override void Attack ()
  {
    anim.Play ("attack");
  }

  public override void AttackActive ()
  {
    base.AttackActive ();
    // Damage applies only if CanAttack holds at the moment the hit fires, so a target that has
    // moved away takes none.
    if (CanAttack ()) {
      attackTarget.GetHit (damage);
    }
  }
}
