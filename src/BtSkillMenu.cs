/*
 * Upgrade panel row for one SkillData. Init fills the labels and chooses between the upgrade
 * button and a "need upgrade" note. Update repeats that choice whenever the player's upgrade count
 * changes. OnUpgrade spends coins, raises the skill level and redraws.
 */
using UnityEngine;

public class BtSkillMenu : MonoBehaviour {

	public UILabel level;
	public UISprite icon;
	public UILabel name;
	public UILabel description;
	public UILabel cost;
	public UILabel require;
	public GameObject btUpgrade;
	public GameObject upgradeEffect;

	private SkillData data;
	private PLayerController player;
	/// <summary>
	/// Player upgrade count from the last lock check; Update compares against it so it redraws only
	/// on change.
	/// </summary>
	private int currentPlayerUpgrade;

	public void Init(SkillData pData)
	{
		data = pData;
		level.text = CustomLocalization.Get("level") + ": " + data.rate  + "/" + SkillData.MAX_UPGRADE;
		icon.spriteName = data.icon;
		name.text = data.name;
		description.text = data.description;
		cost.text = data.upgradeCost.ToString("n0");
		currentPlayerUpgrade = PlayerProperties.instance.GetPlayerData().GetUpgradeTime();
		if(currentPlayerUpgrade < data.requireHero)
		{
			// Shows how many more upgrades are needed: requireHero 10 with 7 done shows 3.
			require.text = CustomLocalization.Get("need_upgrade").Replace("[NUMBER]", (data.requireHero - currentPlayerUpgrade).ToString());
			require.gameObject.SetActive(true);
			btUpgrade.gameObject.SetActive(false);
		}
		else
		{
			require.gameObject.SetActive(false);
			btUpgrade.gameObject.SetActive(true);
		}

		// Runs after the branch above, so a maxed skill or a locked selected hero hides the button
		// even when the requirement is met.
		if(data.rate == SkillData.MAX_UPGRADE || !PlayerData.IsUnlock(PlayerData.GetSelectedType()))
		{
			btUpgrade.SetActive(false);
		}
	}

	/// <summary>
	/// Only this overload stores player, which OnSkillClick needs; the one-argument Init keeps any
	/// player set earlier.
	/// </summary>
	public void Init(SkillData pData, PLayerController player)
	{
		this.player = player;
		Init(pData);
	}

	public void OnUpgrade()
	{
		if(PlayerProperties.instance.GetPlayerData().DecreaseCoin(data.upgradeCost))
		{
			data.Upgrade();
			// data.Upgrade has already recomputed the fields; this redraws the labels and lock
			// state from them.
			Init(data);
			upgradeEffect.SetActive(true);
			GameManager.ActiveParticle(upgradeEffect.particleSystem);
			AudioManager.PlaySound("upgrade");
			GoogleAnalytics.instance.LogEvent("Button", "Upgrade Skill" + data.name, "1", 0);
		}
		else
		{
			NotifyManager.instance.AddNotify(CustomLocalization.Get("need_money"));
		}

	}

	void Update()
	{
		if(currentPlayerUpgrade != PlayerProperties.instance.GetPlayerData().GetUpgradeTime())
		{
			currentPlayerUpgrade = PlayerProperties.instance.GetPlayerData().GetUpgradeTime();
			if(currentPlayerUpgrade < data.requireHero)
			{
				require.text = CustomLocalization.Get("need_upgrade").Replace("[NUMBER]", (data.requireHero - currentPlayerUpgrade).ToString());
				require.gameObject.SetActive(true);
				btUpgrade.gameObject.SetActive(false);
			}
			else
			{
				require.gameObject.SetActive(false);
				btUpgrade.gameObject.SetActive(true);
			}

			if(data.rate == SkillData.MAX_UPGRADE || !PlayerData.IsUnlock(PlayerData.GetSelectedType()))
			{
				btUpgrade.SetActive(false);
			}
		}
	}

	public void OnSkillClick()
	{
		// First skills put the player into State.SKILL and second skills into State.SKILL1;
		// without a stored player nothing happens.
		switch(data.type)
		{

		case SkillData.SKILL_TYPE.KNIGHT_SKILL1:
		case SkillData.SKILL_TYPE.ARCHER_SKILL1:
		case SkillData.SKILL_TYPE.MAGICIAN_SKILL1:
		case SkillData.SKILL_TYPE.ASSASSIN_SKILL1:
			if(player != null)
				player.SetState(Character.State.SKILL);
			break;
		case SkillData.SKILL_TYPE.KNIGHT_SKILL2:
		case SkillData.SKILL_TYPE.ARCHER_SKILL2:
		case SkillData.SKILL_TYPE.MAGICIAN_SKILL2:
		case SkillData.SKILL_TYPE.ASSASSIN_SKILL2:
			if(player != null)
				player.SetState(Character.State.SKILL1);
			break;
		}
	}

	void OnDisable()
	{
		// Hides the effect OnUpgrade turned on, so it is off when the panel is next enabled.
		upgradeEffect.SetActive(false);
	}


}
