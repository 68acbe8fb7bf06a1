/*
 * Holds a hero's stats, coins, item bonuses and stamina. Persistent values (rank, coins, unlocks,
 * item counts, stamina and its timestamp) are read from and written to PlayerPrefs. Run values
 * (health, mana, exp, level, energy) live only in memory. LoadData derives base stats from the
 * type and upgrade rank. Upgrade and item methods change the rank or bonuses and recompute or add
 * to them. Stamina regenerates by wall-clock time, and the count only increases inside
 * GetRestTime.
 */
using System;
using UnityEngine;

public class PlayerData
{
    public const int STAMINA_MAX = 10;
    /// <summary>
    /// Seconds needed to regain one stamina point.
    /// </summary>
    public const int STAMINA_COOLDOWN = 1200;
    /// <summary>
    /// Timestamp layout used both when storing and when parsing staminaTime, so both sides must
    /// keep the same pattern.
    /// </summary>
    public const string formatString = "yyyy'-'MM'-'dd' 'HH':'mm':'ss";
    public const int ARCHER_UNLOCK = 5;
    public const int MAGIC_UNLOCK = 15;
    public const int ASSASSIN_UNLOCK = 30;
    private const float manaGenSpeed = 1f;
    private const float energyDash = 15f;

    private PLAYER_TYPE type;
    private int level;
    private float healthPoint;
    private float manaPoint;
    private float exp;
    private float speed;
    private float minDamge;
    private float maxDamge;
    private float critical;

    private int coin;//Coin
    private int upgradeTime;
    private float energy;

    //Start variable Max
    private float hpMax;
    private float mpMax;
    private float expMax;
    private int stamina;
    private string staminaTime;
    //End variable max

    //Items
    private int attackItem;
    private int shieldItem;

    public static PLAYER_TYPE selectedType = PLAYER_TYPE.KNIGHT;
    public float GetEXP()
    {
        return exp;
    }

    public static PLAYER_TYPE GetSelectedType()
    {
        // The stored chosen hero, with KNIGHT (0) when nothing is saved. The static selectedType
        // field is not consulted.
        return (PLAYER_TYPE)PlayerPrefs.GetInt("ChosenType", 0);
    }
    public PlayerData(PLAYER_TYPE pType)
    {
        type = pType;
        // The rank is stored per hero type under the type name plus "Rank".
        upgradeTime = PlayerPrefs.GetInt(type.ToString() + "Rank", 0);
        // Item counts are keyed by the stored chosen type, not by pType, so a PlayerData built for
        // another hero still reads the chosen hero's items.
        attackItem = PlayerPrefs.GetInt("AttackItem_" + GetSelectedType(), 0);
        shieldItem = PlayerPrefs.GetInt("ShieldItem_" + GetSelectedType(), 0);
        switch (type)
        {
            case PLAYER_TYPE.KNIGHT:
                speed = 4.5f;
                break;
            case PLAYER_TYPE.ARCHER:
                speed = 4.7f;
                break;
            case PLAYER_TYPE.WIZARD:
                speed = 4.5f;
                break;
            case PLAYER_TYPE.ASSASSIN:
                speed = 5f;
                break;
        }

        exp = 0;
        coin = PlayerPrefs.GetInt("Coin", 0);
        level = 1;
        // Runs after rank and item counts are loaded because it derives stats from both. hpMax and
        // mpMax then take the freshly computed values.
        LoadData();

        hpMax = healthPoint;
        mpMax = manaPoint;

        expMax = 100;
        energy = 100;

        // A missing stamina key means a full bar.
        stamina = PlayerPrefs.GetInt(type + "Stamina", STAMINA_MAX);
        staminaTime = PlayerPrefs.GetString(type + "Time", String.Empty);
        if (staminaTime == String.Empty)
        {
            // With no saved timestamp, the current time is used so GetRestTime always has
            // something to parse.
            staminaTime = String.Format("{0:" + formatString + "}", DateTime.Now);
        }
    }
    /// <summary>
    /// Copies the run stats from another instance; stamina and staminaTime are not copied and stay
    /// at their defaults.
    /// </summary>
    public PlayerData(PlayerData pData)
    {
        type = pData.type;
        level = pData.level;
        healthPoint = pData.healthPoint;
        manaPoint = pData.manaPoint;
        exp = pData.exp;
        speed = pData.speed;
        minDamge = pData.minDamge;
        maxDamge = pData.maxDamge;
        coin = pData.coin;
        upgradeTime = pData.upgradeTime;
        hpMax = pData.hpMax;
        mpMax = pData.mpMax;
        expMax = pData.expMax;
        energy = pData.energy;
        attackItem = pData.attackItem;
        shieldItem = pData.shieldItem;
        critical = pData.critical;
    }

    public void SetHealth(float health)
    {
        healthPoint = health;
    }

    public void SetMana(float mana)
    {
        manaPoint = mana;
    }

    public void SetExp(float exp)
    {
        this.exp = exp;
    }

    public static void SetSelectedType(PLAYER_TYPE pType)
    {
        PlayerPrefs.SetInt("ChosenType", (int)pType);
        PlayerPrefs.Save();
    }

    public static bool IsUnlock(PLAYER_TYPE pType)
    {
        // The knight is always unlocked. Other heroes need a stored 1.
        int unlock = PlayerPrefs.GetInt(pType.ToString() + "Unlock", 0);
        if (pType == PLAYER_TYPE.KNIGHT)
        {
            return true;
        }
        return unlock == 1;
    }


    public void LoadData()
    {
        switch (type)
        {
            case PLAYER_TYPE.KNIGHT:
                // Stats grow linearly with rank. A knight at rank 3 gets 136 health, 102 mana and
                // a min damage of 9 + 9*0.3 = 11.7 before the item bonus.
                healthPoint = 100 + upgradeTime * 12;
                manaPoint = 90 + upgradeTime * 4;
                minDamge = 9 + 9 * (0.1f * upgradeTime);
                maxDamge = 11 + 11 * (0.1f * upgradeTime);
                critical = 1 + upgradeTime * 0.2f;
                break;
            case PLAYER_TYPE.ARCHER:
                healthPoint = 80 + upgradeTime * 7;
                manaPoint = 100 + upgradeTime * 5;
                minDamge = 5 + 9 * (0.1f * upgradeTime);
                maxDamge = 7 + 11 * (0.1f * upgradeTime);
                critical = 1 + upgradeTime * 0.1f;
                break;
            case PLAYER_TYPE.WIZARD:
                healthPoint = 90 + upgradeTime * 8;
                manaPoint = 100 + upgradeTime * 5;
                minDamge = 10 + 10 * (0.1f * upgradeTime);
                maxDamge = 13 + 13 * (0.1f * upgradeTime);
                critical = 1 + upgradeTime * 0.15f;
                break;
            case PLAYER_TYPE.ASSASSIN:
                healthPoint = 100 + upgradeTime * 10;
                manaPoint = 100 + upgradeTime * 5;
                minDamge = 5 + 5 * (0.1f * upgradeTime);
                maxDamge = 8 + 8 * (0.1f * upgradeTime);
                critical = 1 + upgradeTime * 0.3f;
                break;
        }
        int addAttack = attackItem * 2; // Can tang bao nhieu damge
        minDamge += addAttack;
        maxDamge += addAttack;
    }

    public float MinDamge
    {
        get { return minDamge; }
    }
    public float MaxDamge
    {
        get { return maxDamge; }
    }
    public int GetUpgradePrice()
    {
        float basePrice = 100;
        for (int i = 0; i < upgradeTime; i++)
        {
            // Compounds by 25% per rank and truncates. Rank 2 gives 100 * 1.25 * 1.25 = 156.25, so
            // the price is 156.
            basePrice *= 1.25f;
        }
        return (int)basePrice;
    }

    public PLAYER_TYPE GetType()
    {
        return type;
    }

    public int GetUpgradeTime()
    {
        return upgradeTime;
    }

    public bool Upgrade()
    {
        int price = GetUpgradePrice();
        if (coin >= price)
        {
            coin -= price;
            upgradeTime++;
            // Recomputes from the new rank, which replaces current health, mana and damage,
            // including any level-up gains, with the rank's base values before the maxima are
            // reset.
            LoadData();
            hpMax = healthPoint;
            mpMax = manaPoint;
            PlayerPrefs.SetInt(type.ToString() + "Rank", upgradeTime);
            PlayerPrefs.SetInt("Coin", coin);
            PlayerPrefs.Save();
            // Logs the stored coin value after saving.
            Debug.Log(PlayerPrefs.GetInt("Coin"));
            return true;
        }
        return false;
    }

    public bool DecreaseCoin(int price)
    {
        if (coin >= price)
        {
            coin -= price;
            PlayerPrefs.SetInt("Coin", coin);
            PlayerPrefs.Save();
            return true;
        }
        return false;
    }

    public int GetCoin()
    {
        return coin;
    }

    public void AddCoin(int raise)
    {
        // Also updates the run's coin total on GameManager and the bonus display, so both of their
        // instances must exist. Unlike DecreaseCoin and SetCoin, nothing is written to PlayerPrefs
        // here.
        coin += raise;
        GameManager.instance.coin += raise;
        CharacterUI.instance.ShowBonusCoin(raise);
    }

    public void SetCoin(int pCoin)
    {
        coin = pCoin;
        PlayerPrefs.SetInt("Coin", coin);
        PlayerPrefs.Save();
    }

    public void SaveData()
    {
    }

    public float GetHealth()
    {
        return healthPoint;
    }

    public float GetHealthMax()
    {
        return hpMax;
    }

    public float GetMana()
    {
        return manaPoint;
    }

    public float GetManaMax()
    {
        return mpMax;
    }

    public void ManaGeneration()
    {
        // Called per frame. Mana regains 1 per second up to mpMax, and energy regains 5 per second
        // up to 100.
        manaPoint = Mathf.Min(manaPoint + manaGenSpeed * Time.deltaTime, mpMax);
        energy = Mathf.Min(energy + 5 * Time.deltaTime, 100);
    }

    public float GetStaminaRatio()
    {
        // Reports dash energy as a 0 to 1 fraction, despite the name.
        return (energy/100);
    }

    public void Dash()
    {
        // Drains 15 energy per second while dashing, floored at zero.
        energy = Mathf.Max(energy - energyDash * Time.deltaTime, 0);
    }
    public void IncreaseHealth(float hp)
    {
        healthPoint = Mathf.Min(healthPoint + hp, hpMax);
    }

    public int GetLevel()
    {
        return level;
    }

    public float GetSpeed()
    {
        return speed;
    }

    public int GetDamage()
    {
        // Random.Range with floats has an inclusive top, so maxDamge + 1 widens the roll; the
        // attack item bonus is already in both bounds (LoadData, IncreaseDamge).
        return (int)UnityEngine.Random.Range(minDamge + 0, maxDamge + 1);
    }
    public int GetMinDamage()
    {
        return (int)minDamge;
    }
    public int GetMaxDamage()
    {
        return (int)maxDamge;
    }
    public void LevelUp()
    {
        LevelUpData();
        // Besides the stats, notifies the player's controller, so GameManager.instance.player must
        // be set.
        GameManager.instance.player.GetComponent<PLayerController>().LevelUp();
    }

    public void LevelUpData()
    {
        // Each level adds 1 to min and 2 to max damage, widening the roll.
        minDamge += 1;
        maxDamge += 2;
        if (type == PLAYER_TYPE.KNIGHT)
        {
            // A knight's max health grows 9% per level: 100 becomes 109.
            hpMax += hpMax * 0.09f;
        }
        else if (type == PLAYER_TYPE.ARCHER)
        {
            hpMax += hpMax * 0.05f;
        }
        else if (type == PLAYER_TYPE.WIZARD)
        {
            hpMax += hpMax * 0.07f;
        }
        else if (type == PLAYER_TYPE.ASSASSIN)
        {
            hpMax += hpMax * 0.08f;
        }
        mpMax += mpMax * 0.05f;
        // The exp needed grows by half each level: 100, then 150, then 225.
        expMax += expMax * 0.5f;

        // A level-up heals 30% of the new maximum, capped at the maximum.
        healthPoint = Mathf.Min(hpMax, healthPoint + 0.3f * hpMax);
        manaPoint = Mathf.Min(mpMax, manaPoint + 0.3f * mpMax);

        energy = 100;
        level++;
    }

    public bool DecreaseMana(float mana)
    {
        if (manaPoint < mana)
        {
            return false;
        }
        manaPoint -= mana;
        return true;
    }
    public void FullMana()
    {
        manaPoint = mpMax;
    }
    public void FullHealth()
    {
        healthPoint = hpMax;
    }

    public void IncreaseExp(float raise)
    {
        exp += raise;
        // At most one level per call. Leftover exp is kept and may still exceed the new expMax
        // until the next gain.
        if (exp >= expMax)
        {
            exp -= expMax;
            LevelUp();
        }
    }

    public float GetHpRatio()
    {
        return (healthPoint / hpMax);
    }

    public float GetMpRatio()
    {
        return (manaPoint / mpMax);
    }

    public bool CanDash()
    {
        // Requires more than 1 energy, so a dash cannot start from a nearly empty bar.
        return energy > 1;
    }

    public float GetExpRatio()
    {
        return (exp / expMax);
    }

    public bool IsUnlock()
    {
        int unlock = PlayerPrefs.GetInt(type.ToString() + "Unlock", 0);
        if (type == PLAYER_TYPE.KNIGHT)
        {
            return true;
        }
        return unlock == 1;
    }

    public void Unlock()
    {
        PlayerPrefs.SetInt(type.ToString() + "Unlock", 1);
        PlayerPrefs.Save();
    }

    public void IncreaseDamge()
    {
        // Applies the +2 now to the current bounds and stores the item, so later LoadData calls
        // include it through attackItem*2.
        minDamge += 2;
        maxDamge += 2;
        AddAttackItem();
    }

    public void IncreaseShield()
    {
        AddShieldItem();
    }

    public int GetStamina()
    {
        return stamina;
    }

    public bool DecreaseStamina(int pReduce)
    {
        if (stamina >= pReduce)
        {
            // The regen clock restarts only when spending from a full bar. Spending while below
            // max keeps the running cooldown.
            if (stamina == STAMINA_MAX)
            {
                staminaTime = String.Format("{0:" + formatString + "}", DateTime.Now);
                PlayerPrefs.SetString(type + "Time", staminaTime);
            }
            stamina -= pReduce;
            PlayerPrefs.SetInt(type + "Stamina", stamina);
            PlayerPrefs.Save();
            return true;
        }
        return false;
    }
    public int GetRestTime()
    {
        int restSeconds = 0;
        // A full bar has no cooldown running.
        if (stamina >= STAMINA_MAX)
        {
            return 0;
        }
        // Parses with the current culture. The literal separators in the format keep the layout
        // fixed.
        DateTime lastSaveTime = DateTime.ParseExact(staminaTime, formatString, null);
        TimeSpan changeTime = DateTime.Now.Subtract(lastSaveTime);
        if (changeTime.TotalSeconds >= STAMINA_COOLDOWN)
        {
            // Whole cooldowns passed become stamina. After 2700 s, 2 points are regained and 300 s
            // carry over.
            int recovered = (int)(changeTime.TotalSeconds / STAMINA_COOLDOWN);
            stamina += recovered;
            if (stamina >= STAMINA_MAX)
            {
                // Once capped, the timestamp is left as is, since a full bar ignores it and
                // DecreaseStamina resets it.
                stamina = STAMINA_MAX;
            }
            else
            {
                double rest = changeTime.TotalSeconds % STAMINA_COOLDOWN;
                // Moves the timestamp forward by the consumed cooldowns so the leftover 300 s keep
                // counting toward the next point.
                DateTime newStaminaTime = DateTime.Now.AddSeconds(-rest);
                staminaTime = String.Format("{0:" + formatString + "}", newStaminaTime);
                PlayerPrefs.SetString(type + "Time", staminaTime);
                restSeconds = (int)rest;
            }
            PlayerPrefs.SetInt(type + "Stamina", stamina);
            PlayerPrefs.Save();
        }
        else
        {
            // Within the first cooldown, returns the seconds elapsed so far. The other branch also
            // returns seconds elapsed into the current cooldown, not seconds remaining.
            return (int)changeTime.TotalSeconds;
        }
        return restSeconds;
    }

    public void AddEnergy(float pRaise)
    {
        energy = Mathf.Min(energy + pRaise, 100);
    }

    public float GetCritical()
    {
        return critical;
    }

    public int GetAttackItem()
    {
        return attackItem;
    }

    public void AddAttackItem()
    {
        attackItem += 1;
        // Stored under the chosen hero's key, matching how the constructor reads it.
        PlayerPrefs.SetInt("AttackItem_" + GetSelectedType(), attackItem);
    }

    public int GetShieldItem()
    {
        return shieldItem;
    }

    public void AddShieldItem()
    {
        shieldItem += 1;
        PlayerPrefs.SetInt("ShieldItem_" + GetSelectedType(), shieldItem);
    }
    public enum PLAYER_TYPE
    {
        KNIGHT,ARCHER, WIZARD, ASSASSIN
    }
}
