/*
 * Hits entering enemies and bosses with player damage times the MAGICIAN_SKILL2 multiplier,
 * passing the angle from player to enemy and a fixed 35, while items take a flat 10.
 */
using UnityEngine;

public class MagicianStorm : MonoBehaviour {


	void OnTriggerEnter(Collider other) {
		if (other.tag == "Enemy"||other.tag=="Boss") {
		PLayerController myPlayer=GameManager.instance.player.GetComponent<PLayerController>();
				float dam = myPlayer.GetPlayerData ().GetDamage () * SkillData.GetDamge (SkillData.SKILL_TYPE.MAGICIAN_SKILL2);
				other.GetComponent<Enemy>().GetHit(dam,Character.GetDegree(other.transform.position,myPlayer.GetTransform().position),35);
            }else if(other.tag=="Item"){
            other.GetComponent<Character>().GetHit(10);
            }
	}
}
