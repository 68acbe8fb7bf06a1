/*
 * A timed ground effect. After a 1 s delay it spawns five pooled arms around itself, one every
 * 0.25 s. For 3 s after the delay it damages the player every 0.5 s while they are within 1 unit.
 */
using UnityEngine;
using PathologicalGames;


public class ZomebieEff : MonoBehaviour
{
    private float timeCount;
    private float number = 0;
    private float delay = 1;
    private float attackTime = 0.5f;

	// Update is called once per frame
	void Update ()
    {
        delay -= Time.deltaTime;
        // After the 1 s delay, spawns up to 5 arms, one every 0.25 s, each within 1 unit in x and z.
        if(delay < 0)
        {
            // With this timing the first arm appears 0.25 s after the delay ends and the fifth at
            // about 1.25 s.
            timeCount += Time.deltaTime;
            if(timeCount >= 0.25f && number < 5)
            {
                timeCount = 0;
                number ++;
                float x = transform.position.x + Random.value * 2 - 1;
                float z = transform.position.z + Random.value * 2 - 1;
                float orientation = transform.rotation.y +  Random.value * 360 - 180;
                Transform arm = PoolManager.Pools["Effect"].Spawn("zombieArmBase");
                // Arms are placed at a fixed height of 0.1, not at this object's height.
                arm.position = new Vector3(x, 0.1f, z);
                arm.Rotate(new Vector3(0, orientation, 0));
            }

            // The damage window lasts while delay is between 0 and -3, that is from 1 s to 4 s
            // after this effect starts.
            if(delay > -3)
            {
                attackTime += Time.deltaTime;
                // Because attackTime starts at 0.5, the first check happens on the first frame
                // after the delay.
                if(attackTime > 0.5f)
                {
                    Character player = GameManager.instance.player;
                    float dist = Vector3.Distance(transform.position, player.GetTransform().position);
                    if(dist < 1f)
                    {
                        // Damage grows with the floor. On floor 4 each hit deals 20.
                        player.GetHit(GameManager.floor*5);
                    }
                    attackTime = 0;
                }
            }
        }
	}
}
