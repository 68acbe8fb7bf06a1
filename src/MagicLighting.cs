/*
 * Lightning area skill: enemies and bosses entering the trigger are hit at once and tracked, and
 * every 0.5 seconds while enabled each tracked living one is hit again. Damage is player damage
 * times the MAGICIAN_SKILL1 multiplier. Disabling clears the list and stops the repeat, so each
 * activation starts fresh.
 */
using UnityEngine;
using System.Collections.Generic;
public class MagicLighting : MonoBehaviour {
    private List<Enemy> listEnemies;
    public PLayerController controller;
    public ParticleSystem par1;
    void Start()
    {
		listEnemies = new List<Enemy> ();
        BoxCollider box = GetComponent<BoxCollider>();
        int level=PlayerPrefs.GetInt(SkillData.SKILL_TYPE.MAGICIAN_SKILL1.ToString(), 0);
        // Skill level 10..19 widens the box and particles to 2, and 20 or more widens them to 3;
        // lower levels keep the prefab values.
        if (level>=20)
        {
            box.size = new Vector3(3, box.size.y, box.size.z);
            par1.startSize = 3;
        }
        else if (level>=10)
        {
            box.size = new Vector3(2, box.size.y, box.size.z);
            par1.startSize =2 ;
        }
    }
    void OnEnable()
    {
        InvokeRepeating("AttackEnemies",0.5f,0.5f);
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy"||other.tag=="Boss")
        {
            float dam = controller.GetPlayerData().GetDamage()*SkillData.GetDamge(SkillData.SKILL_TYPE.MAGICIAN_SKILL1);
            Enemy enemy = other.GetComponent<Enemy>();
            enemy.GetHit(dam);
            listEnemies.Add(enemy);
        }
    }
    void OnTriggerExit(Collider other)
    {
		if (other.tag == "Enemy"||other.tag=="Boss") {
            listEnemies.Remove(other.GetComponent<Enemy>());
		}
    }
    void AttackEnemies()
    {
        float dam = controller.GetPlayerData().GetDamage() * SkillData.GetDamge(SkillData.SKILL_TYPE.MAGICIAN_SKILL1);
		for (int i=0; i<listEnemies.Count; i++) {
			// The null check skips enemies destroyed while still listed.
			if(listEnemies[i] != null && !listEnemies[i].IsDead())
				listEnemies[i].GetHit(dam);
		}
    }
    void OnDisable()
    {
        listEnemies.Clear();
        CancelInvoke("AttackEnemies");
    }
}
