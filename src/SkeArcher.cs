/*
 * Ranged enemy with fixed stats that plays a bow animation to attack and, at the release point,
 * hides its held arrow and fires a pooled Arrow straight ahead at its own height.
 */
using UnityEngine;
using PathologicalGames;

public class SkeArcher : Enemy
{
    public Transform slashPoint;
    public override void InitProperties ()
    {
        base.InitProperties ();
        
        health = 100;
        sizeRadius = 0.5f;
        speed = 1;
        // Integer Random.Range excludes the upper bound, so coins are 7 to 12.
        coinValue = Random.Range (7, 13);
        searchingRange = 10;
        attackRange = 5;
        attackRate = 4;
        expGaint = 150;
        damage = 10;
    }
	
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
        bullet.SetActive (false);
    }

    public override void AttackActive ()
    {
        DeactiveArrow ();
        Transform arrow = PoolManager.Pools ["GamePool"].Spawn ("Arrow", slashPoint.position, Quaternion.identity);
        // Aims one unit along the body's facing, with the height forced to the release point's, so
        // the arrow flies level.
        Vector3 targetPoint = slashPoint.position + thisTransform.forward;
        targetPoint.y = slashPoint.position.y;
        arrow.GetComponent<Bullet> ().Init (damage, damage, 10, targetPoint);
    }
	
    protected override void EnterState ()
    {
        base.EnterState ();
        // Any state other than ATTACK hides the held arrow, so an interrupted shot leaves no arrow
        // in hand.
        if (state != Character.State.ATTACK) {
            DeactiveArrow ();
        }
    }

}
