/*
 * Describes one skill at its saved level. Init reads the level from PlayerPrefs under the enum
 * name and derives the icon, localized name, mana cost, cooldown, hero requirement, description
 * text and upgrade price. Upgrade raises and saves the level, then reruns Init. GetDamge turns the
 * same saved level into a damage multiplier.
 */
using UnityEngine;

public class SkillData {

	/// <summary>
	/// Highest skill level: Upgrade and BtSkillMenu stop at it.
	/// </summary>
	public const int MAX_UPGRADE = 30;

	/// <summary>
	/// Member names are also the PlayerPrefs keys for each skill's level, so renaming a member
	/// makes its saved level read as 0.
	/// </summary>
	public enum SKILL_TYPE
	{
		KNIGHT_SKILL1 = 0,
		KNIGHT_SKILL2 = 1,
		ARCHER_SKILL1 = 2,
		ARCHER_SKILL2 = 3,
		MAGICIAN_SKILL1 = 4,
		MAGICIAN_SKILL2 = 5,
		ASSASSIN_SKILL1 = 6,
		ASSASSIN_SKILL2 = 7
	}

	public SKILL_TYPE type;

	public string icon;
	public string description;
	public string name;
	/// <summary>
	/// Saved skill level, 0 when never upgraded; at 0 the description is "skill_none".
	/// </summary>
	public int rate; // level upgrade
	/// <summary>
	/// Recomputed by Init from rate; BtSkill greys the icon while the player's mana is below it.
	/// </summary>
	public int manaCost;
	public int upgradeCost;
	/// <summary>
	/// Seconds between casts; BtSkill uses it both to gate casting and as the overlay's full value.
	/// </summary>
	public int cooldownTime;
	/// <summary>
	/// Player upgrade count BtSkillMenu requires before offering an upgrade: 3 for first skills and
	/// 10 for second skills.
	/// </summary>
	public int requireHero;

	public SkillData(SKILL_TYPE type)
	{
		Init (type);
	}


	/// <summary>
	/// Multiplier is a base plus level times a step, read from the same key as rate: KNIGHT_SKILL1
	/// at level 10 gives 1.5 + 1.0 = 2.5. Returns 0 for a value outside the eight members.
	/// </summary>
	public static float  GetDamge(SKILL_TYPE pType)
	{
		float dmg = 0;
		int upgrade = PlayerPrefs.GetInt(pType.ToString(), 0);
		switch(pType)
		{
		case SKILL_TYPE.KNIGHT_SKILL1:
			dmg = 1.5f + upgrade * 0.1f;
			break;
		case SKILL_TYPE.KNIGHT_SKILL2:
			dmg = 2f + upgrade * 0.15f;
			break;
		case SKILL_TYPE.ARCHER_SKILL1:
			dmg = 1.5f + upgrade * 0.1f;
			break;
		case SKILL_TYPE.ARCHER_SKILL2:
			dmg = 0.5f + upgrade * 0.02f;
			break;
		case SKILL_TYPE.MAGICIAN_SKILL1:
			dmg = 1.5f + upgrade * 0.1f;
			break;
		case SKILL_TYPE.MAGICIAN_SKILL2:
			dmg = 2f + upgrade * 0.1f;
			break;
		case SKILL_TYPE.ASSASSIN_SKILL1:
			dmg = 0.5f + upgrade * 0.02f;
			break;
		case SKILL_TYPE.ASSASSIN_SKILL2:
			dmg = 0.5f + upgrade * 0.02f;
			break;
		}
		return dmg;
	}

	public void Init(SKILL_TYPE type)
	{
		// The level is read first because every cost and text below depends on it; a missing key
		// gives 0.
		rate = PlayerPrefs.GetInt(type.ToString(), 0);
		this.type = type;
		switch(type)
		{
		case SKILL_TYPE.KNIGHT_SKILL1:
			icon = "knight_skill1";
			name = CustomLocalization.Get("knight_skill1");
			cooldownTime = 10;
			manaCost = 60;
			// Mana grows by 2 per level past 1 and is capped at 150: level 10 gives 60 + 18 = 78,
			// and level 0 gives 58.
			manaCost += 2 * (rate - 1);
			manaCost = Mathf.Min(150, manaCost);
			if(rate == 0)
			{
				description = CustomLocalization.Get("skill_none"); 
			}
			else
			{
				// Lines show mana, cooldown and attack percent; level 10 shows 250%.
				description = CustomLocalization.Get("mana_cost") + " " + manaCost.ToString() 
					+ "\n" + CustomLocalization.Get("cooldown") + " " + cooldownTime.ToString() + "s" 
					+ "\n" + CustomLocalization.Get("atk") + " " + (150 + rate * 10).ToString() + "%";
					// Slash count steps with level: 1 up to level 10, 3 from 11 to 20, and 5 from
					// 21.
					if(rate < 11)
						description += "\n" + CustomLocalization.Get("slashes") +" 1";
					else if(rate < 21)
						description += "\n" + CustomLocalization.Get("slashes") +" 3";
					else
						description += "\n" + CustomLocalization.Get("slashes") +" 5";
			}

			requireHero = 3;
			break;
		case SKILL_TYPE.KNIGHT_SKILL2:
			icon = "knight_skill2";
			name = CustomLocalization.Get("knight_skill2");
			cooldownTime = 40;
			manaCost = 80;
			manaCost += 2 * (rate - 1);
			manaCost = Mathf.Min(150, manaCost);
			if(rate == 0)
			{
				description = CustomLocalization.Get("skill_none");
			}
			else
				description = CustomLocalization.Get("mana_cost") + " " + manaCost.ToString() 
					+ "\n" + CustomLocalization.Get("cooldown") + " " + cooldownTime.ToString() + "s" 
					+ "\n" + CustomLocalization.Get("atk") + " " + (200 + rate * 15).ToString() + "%" 
					+ "\n" +  CustomLocalization.Get("skill_duration") + (2 + rate * 0.1f).ToString() + "s";
			requireHero = 10;
			break;
		case SKILL_TYPE.ARCHER_SKILL1:
			icon = "archer_skill1";
			name = CustomLocalization.Get("elf_skill1");
			cooldownTime = 7;
			manaCost = 50;
			manaCost += 2 * (rate - 1);
			manaCost = Mathf.Min(150, manaCost);
			if(rate == 0)
			{
				description = CustomLocalization.Get("skill_none"); 
			}
			else
				description = CustomLocalization.Get("mana_cost") + " " + manaCost.ToString() 
					+ "\n" + CustomLocalization.Get("cooldown") + " " + cooldownTime.ToString() + "s" 
					+ "\n" + CustomLocalization.Get("atk") + " " + (200 + rate * 10).ToString() + "%" + "\n" + CustomLocalization.Get("archer_skill1_effect");
			requireHero = 3;
			break;
		case SKILL_TYPE.ARCHER_SKILL2:
			icon = "archer_skill2";
			name = CustomLocalization.Get("elf_skill2");
			cooldownTime = 40;
			manaCost = 120;
			manaCost += 2 * (rate - 1);
			// From base 120 the cap is reached at level 16: 120 + 2 × 15 = 150.
			manaCost = Mathf.Min(150, manaCost);
			if(rate == 0)
			{
				description = CustomLocalization.Get("skill_none");
			}
			else
				description = CustomLocalization.Get("mana_cost") + " " + manaCost.ToString() 
					+ "\n" + CustomLocalization.Get("cooldown") + " " + cooldownTime.ToString() + "s" 
					+ "\n" + CustomLocalization.Get("atk") + " " + (50 + rate * 10) + "%" ;
			requireHero = 10;
			break;
		case SKILL_TYPE.MAGICIAN_SKILL1:
			icon = "magician_skill1";
			name = CustomLocalization.Get("magician_skill1");
			cooldownTime = 7;
			manaCost = 50;
			manaCost += 2 * (rate - 1);
			manaCost = Mathf.Min(150, manaCost);
			if(rate == 0)
			{
				description = CustomLocalization.Get("skill_none"); 
			}
			else
				description = CustomLocalization.Get("mana_cost") + " " + manaCost.ToString() 
					+ "\n" + CustomLocalization.Get("cooldown") + " " + (cooldownTime).ToString() + "s" 
					+ "\n" + CustomLocalization.Get("atk") + " " + (150 + rate * 10) + "%";
			requireHero = 3;
			break;
		case SKILL_TYPE.MAGICIAN_SKILL2:
			icon = "magician_skill2";
			name = CustomLocalization.Get("magician_skill2");
			cooldownTime = 40;
			manaCost = 120;
			manaCost += 2 * (rate - 1);
			manaCost = Mathf.Min(150, manaCost);
			if(rate == 0)
			{
				description = CustomLocalization.Get("skill_none");
			}
			else
				description = CustomLocalization.Get("mana_cost") + " " + manaCost.ToString() 
					+ "\n" + CustomLocalization.Get("cooldown") + " " + (cooldownTime).ToString() + "s" 
					+ "\n" + CustomLocalization.Get("atk") + " " + (200 + rate * 10) + "%"+ "\n" + CustomLocalization.Get("magician_skill2_effect");
			requireHero = 10;
			break;
		case SKILL_TYPE.ASSASSIN_SKILL1:
			icon = "assassin_skill1";
			name = CustomLocalization.Get("assassin_skill1");
			cooldownTime = 15;
			manaCost = 40;
			manaCost += 2 * (rate - 1);
			manaCost = Mathf.Min(150, manaCost);
			if(rate == 0)
			{
				description = CustomLocalization.Get("skill_none"); 
			}
			else
			{
				int shadow = 1;
				// Shadow count rises by one every six levels: 1 below 6, 2 from 6 to 11, and up to
				// 5 from level 24.
				if(rate < 6)
					shadow = 1;
				else if(rate < 12)
					shadow = 2;
				else if(rate < 18)
					shadow = 3;
				else if(rate < 24)
					shadow = 4;
				else
					shadow = 5;

				// Attack shows 50 plus 2 per level, so level 10 shows 70%.
				description = CustomLocalization.Get("mana_cost") + " " + manaCost.ToString() 
					+ "\n" + CustomLocalization.Get("cooldown") + " " + (cooldownTime).ToString() + "s" 
					+ "\n" + CustomLocalization.Get("atk") + " " + (50 + rate * 2) + "%"
					+ "\n" + CustomLocalization.Get("shadow_count") + " " + shadow;
			}
			requireHero = 3;
			break;
		case SKILL_TYPE.ASSASSIN_SKILL2:
			icon = "assassin_skill2";
			name = CustomLocalization.Get("assassin_skill2");
			cooldownTime = 40;
			manaCost = 120;
			manaCost += 2 * (rate - 1);
			manaCost = Mathf.Min(150, manaCost);
			if(rate == 0)
			{
				description = CustomLocalization.Get("skill_none");
			}
			else
				description = CustomLocalization.Get("mana_cost") + " " + manaCost.ToString() 
					+ "\n" + CustomLocalization.Get("cooldown") + " " + (cooldownTime).ToString() + "s" 
					+ "\n" + CustomLocalization.Get("atk") + " " + (100 + rate * 5) + "%";
			requireHero = 10;
			break;
		}

		// The upgrade price starts at 500 and grows 20% for each level already gained, then is
		// truncated to int: level 0 costs 500 and level 2 costs 720.
		float cost = 500;
		for(int i = 0; i < rate; i++)
		{
			cost += cost * 0.2f;
		}
		upgradeCost = (int)cost;
	}

	public void Upgrade()
	{
		if(rate >= MAX_UPGRADE)
			return;
		rate++;
		// Saving must come before Init, because Init re-reads rate from PlayerPrefs rather than
		// keeping the field.
		PlayerPrefs.SetInt(type.ToString(), rate);
		PlayerPrefs.Save();
		Init (type);
	}
}
