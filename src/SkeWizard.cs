/*
 * Caster enemy whose stats scale with the floor and whose attack fires a fan of pooled MageBullets
 * from its release point, with more bullets at higher floors.
 */
using UnityEngine;
using PathologicalGames;

public class SkeWizard : Enemy
{
	public Transform slashPoint;
	public override void InitProperties ()
	{
		base.InitProperties ();
		// Example: floor 4 gives 200 health, 20 damage, 350 exp and 20 to 23 coins; floor 0 gives
		// zero health and damage.
		health = 50 * GameManager.floor;
		sizeRadius = 0.5f;

		speed = 1;
		coinValue = Random.Range(5*GameManager.floor, 6*GameManager.floor);
		searchingRange = 10;
		attackRange = 6;
		attackRate = 4;
		expGaint = 150 + 50 * GameManager.floor;
		damage = 5 * GameManager.floor;
	}
	//Dang tan cong
	protected override void Attack ()
	{
		anim.Play ("attack_stab");
	}
	public override void AttackActive ()
	{
		// Below floor 10 three bullets fly straight ahead and at plus and minus 10 degrees.
		if(GameManager.floor<10)
		{
			Transform bullet = PoolManager.Pools ["GamePool"].Spawn ("MageBullet", slashPoint.position, slashPoint.rotation);
			bullet.GetComponent<Bullet> ().Init (damage, damage, 10, slashPoint.position + slashPoint.forward);
			// Each side bullet is aimed by rotating the release point's forward about the vertical
			// axis and targeting one unit along that direction.
			Vector3 direction = Quaternion.AngleAxis(10, Vector3.up) * slashPoint.forward;
			bullet = PoolManager.Pools ["GamePool"].Spawn ("MageBullet", slashPoint.position, slashPoint.rotation);
			bullet.GetComponent<Bullet> ().Init (damage, damage, 10, slashPoint.position + direction);
			direction = Quaternion.AngleAxis(-10, Vector3.up) * slashPoint.forward;
			bullet = PoolManager.Pools ["GamePool"].Spawn ("MageBullet", slashPoint.position, slashPoint.rotation);
			bullet.GetComponent<Bullet> ().Init (damage, damage, 10, slashPoint.position + direction);
		}
		else if(GameManager.floor<20)
		{
			// Floors 10 to 19 fire four bullets at -15, -5, 5 and 15 degrees, so none goes
			// straight ahead.
			Vector3 direction = Quaternion.AngleAxis(-15, Vector3.up) * slashPoint.forward;
			Transform bullet = PoolManager.Pools ["GamePool"].Spawn ("MageBullet", slashPoint.position, slashPoint.rotation);
			bullet.GetComponent<Bullet> ().Init (damage, damage, 10, slashPoint.position + direction);
			direction = Quaternion.AngleAxis(-5, Vector3.up) * slashPoint.forward;
			bullet = PoolManager.Pools ["GamePool"].Spawn ("MageBullet", slashPoint.position, slashPoint.rotation);
			bullet.GetComponent<Bullet> ().Init (damage, damage, 10, slashPoint.position + direction);
			direction = Quaternion.AngleAxis(5, Vector3.up) * slashPoint.forward;
			bullet = PoolManager.Pools ["GamePool"].Spawn ("MageBullet", slashPoint.position, slashPoint.rotation);
			bullet.GetComponent<Bullet> ().Init (damage, damage, 10, slashPoint.position + direction);
			direction = Quaternion.AngleAxis(15, Vector3.up) * slashPoint.forward;
			bullet = PoolManager.Pools ["GamePool"].Spawn ("MageBullet", slashPoint.position, slashPoint.rotation);
			bullet.GetComponent<Bullet> ().Init (damage, damage, 10, slashPoint.position + direction);
		}
		else 
		{
			// Floor 20 and above fire five bullets from -20 to 20 degrees in 10-degree steps, the
			// middle one straight ahead.
			Vector3 direction = Quaternion.AngleAxis(-20, Vector3.up) * slashPoint.forward;
			Transform bullet = PoolManager.Pools ["GamePool"].Spawn ("MageBullet", slashPoint.position, slashPoint.rotation);
			bullet.GetComponent<Bullet> ().Init (damage, damage, 10, slashPoint.position + direction);
			direction = Quaternion.AngleAxis(-10, Vector3.up) * slashPoint.forward;
			bullet = PoolManager.Pools ["GamePool"].Spawn ("MageBullet", slashPoint.position, slashPoint.rotation);
			bullet.GetComponent<Bullet> ().Init (damage, damage, 10, slashPoint.position + direction);
			direction = Quaternion.AngleAxis(0, Vector3.up) * slashPoint.forward;
			bullet = PoolManager.Pools ["GamePool"].Spawn ("MageBullet", slashPoint.position, slashPoint.rotation);
			bullet.GetComponent<Bullet> ().Init (damage, damage, 10, slashPoint.position + direction);
			direction = Quaternion.AngleAxis(10, Vector3.up) * slashPoint.forward;
			bullet = PoolManager.Pools ["GamePool"].Spawn ("MageBullet", slashPoint.position, slashPoint.rotation);
			bullet.GetComponent<Bullet> ().Init (damage, damage, 10, slashPoint.position + direction);
			direction = Quaternion.AngleAxis(20, Vector3.up) * slashPoint.forward;
			bullet = PoolManager.Pools ["GamePool"].Spawn ("MageBullet", slashPoint.position, slashPoint.rotation);
			bullet.GetComponent<Bullet> ().Init (damage, damage, 10, slashPoint.position + direction);
		}
	}

	protected override void EnterState ()
	{
		// Only the base state entry runs; this caster adds nothing of its own on state changes.
		base.EnterState ();
		
	}


}
