/*
 * Drives the in-game HUD: other code reaches it through the static instance to push coin, item,
 * bonus and enemy updates, while Update polls the player's data every frame. The player data is
 * fetched lazily once GameManager has a player, and bars are redrawn only when their ratio
 * changes. The coin label counts up toward GameManager's total instead of jumping to it.
 */
using UnityEngine;

public class CharacterUI : MonoBehaviour
{
	public static CharacterUI instance;
	
	public UILabel level;
	public UISprite icon;
	public UISprite hp;
	public UISprite mp;
	public UISprite exp;
	public UILabel floor;
	public UILabel floor1;
	public UILabel txtCoin;
	public GameObject staminaDash;
	public UISprite staminaBar;
    public UISprite attackIcon;
    public UILabel attackItem;
    public UILabel shieldItem;
    public UILabel bonusCoin;
	public GameObject enemyView;
	public UILabel enemyCount;
	
	private PlayerData data;
	private float hpRatio = 0.0f;
	private float mpRatio = 0.0f;
	private float expRatio = 0.0f;
    private string txtLevel;
    private string textCoin;
	private float coin = 0.0f;
	/// <summary>
	/// Per-second step of the coin count-up, fixed when a count-up begins; zero means no count-up
	/// is running.
	/// </summary>
	private float raise = 0.0f;
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		floor.text = CustomLocalization.Get("floor")+ GameManager.floor.ToString();
		floor1.text = CustomLocalization.Get("floor") + GameManager.floor.ToString();

        PlayerData.PLAYER_TYPE type = PlayerData.GetSelectedType();

        if (type == PlayerData.PLAYER_TYPE.ARCHER)
            icon.spriteName = "charicon1";
        else if (type == PlayerData.PLAYER_TYPE.WIZARD)
            icon.spriteName = "charicon2";
        else if (type == PlayerData.PLAYER_TYPE.ASSASSIN)
            icon.spriteName = "charicon3";

        txtCoin.text = "0";
		UpgradeCoinText();
	}

    public void UpgradeCoinText()
	{
		txtCoin.text = GameManager.instance.coin.ToString("n0");
	}
	
    public void UpdateAttackItem(int charType, int item)
    {
        // charType indexes this array, so it must be 0, 1 or 2.
        string[] icons = { "sword", "Bow_Icon", "staff" };
        attackIcon.spriteName = icons[charType];

        attackItem.text = item.ToString();
    }
    public void UpdateAttackItem(int item)
    {
        attackItem.text = item.ToString();
    }
    public void UpdateShieldItem(int item)
    {
        shieldItem.text = item.ToString();
    }

    void Update()
	{
		// The player may not exist on early frames, so the data is looked up here until found and
		// the bars stay untouched meanwhile.
		if (data == null)
		{
			if (GameManager.instance != null && GameManager.instance.player != null)
			{
				data = GameManager.instance.player.GetComponent<PLayerController>().GetPlayerData();
			}
		}
		else
		{
			if (hpRatio != data.GetHpRatio())
			{
				hpRatio = data.GetHpRatio();
				
				hp.fillAmount = hpRatio;
			}
			
			if (mpRatio != data.GetMpRatio())
			{
				mpRatio = data.GetMpRatio();
				
				mp.fillAmount = mpRatio;
			}
			
			if (expRatio != data.GetExpRatio())
			{
				expRatio = data.GetExpRatio();
				
				exp.fillAmount = expRatio;
			}
			
			
			// txtLevel starts null, so the label is written on the first frame that has data.
			if (txtLevel != data.GetLevel().ToString())
			{
				txtLevel = data.GetLevel().ToString();
				
				level.text = CustomLocalization.Get("level")+ " " + txtLevel;
			}

			float staminaRatio = data.GetStaminaRatio();
			// The stamina bar appears only while stamina is below full.
			if (staminaRatio < 1.0f)
			{
				staminaDash.SetActive(true);
				staminaBar.fillAmount = staminaRatio;
			}
			else
			{
				staminaDash.SetActive(false);
			}
		}
		
		if (coin < GameManager.instance.coin)
		{
			if (raise == 0.0f)
			{
				// The whole gap becomes the per-second rate: going from 0 to 500 adds 500 per
				// second and finishes in about one second, and Min stops overshoot.
				raise = GameManager.instance.coin - coin;
			}
			coin = Mathf.Min(GameManager.instance.coin, coin + raise * Time.deltaTime);
			txtCoin.text = ((int) coin).ToString("n0");
		}
		else
		{
			raise = 0.0f;
		}
	}
	
	public void ShowBonusCoin(int bonus)
	{
		// Cancelling first restarts the one-second timer, so rapid bonuses keep the label up until
		// one second after the last.
		CancelInvoke("HideBonusCoin");
		
		bonusCoin.text = "+" + bonus.ToString();
		bonusCoin.gameObject.SetActive(true);
		Invoke("HideBonusCoin", 1.0f);
	}

	void HideBonusCoin()
	{
		bonusCoin.gameObject.SetActive(false);
	}
	
	public void SetEnemy(string text)
	{
		enemyCount.text = text;
		enemyView.SetActive(true);
	}
	
	public void DisableEnemyView()
	{
		enemyView.SetActive(false);
	}
}
