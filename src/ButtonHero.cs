/*
 * Hero selection card. Init shows a hero type's icon and name, then either a blackened icon with
 * its unlock requirement or its intro text with the select or selected state. OnSelect makes this
 * card's type the selected hero and notifies PlayerProperties.
 */
using UnityEngine;

public class ButtonHero : MonoBehaviour {

	public static ButtonHero selectedButton;

	public PlayerData.PLAYER_TYPE type;
	public UILabel name;
	public UILabel description;
	public UISprite icon;
	public GameObject btSelect;
	public GameObject selected;

	public int index;

	public void Init(PlayerData.PLAYER_TYPE type)
	{
		bool isOpen = PlayerData.IsUnlock(type);
		this.type = type;
		switch(type)
		{
		case PlayerData.PLAYER_TYPE.ARCHER:
			icon.spriteName = "archer";
			name.text = CustomLocalization.Get("elf_archer");
			break;
		case PlayerData.PLAYER_TYPE.KNIGHT:
			icon.spriteName = "knight";
			name.text = CustomLocalization.Get("si_knight");
			break;
		case PlayerData.PLAYER_TYPE.WIZARD:
			icon.spriteName = "magician";
			name.text = CustomLocalization.Get("d_magician");
			break;
		case PlayerData.PLAYER_TYPE.ASSASSIN:
			icon.spriteName = "charicon3";
			name.text = CustomLocalization.Get("assassin");
			break;
		}
		// A locked hero shows a black icon and its PlayerData unlock constant in place of
		// [NUMBER]; the select button and marker are left as they were.
		if(!isOpen)
		{
			icon.color = Color.black;
			if(type == PlayerData.PLAYER_TYPE.ARCHER)
			{
				description.text = CustomLocalization.Get("character_lock_des").Replace("[NUMBER]", PlayerData.ARCHER_UNLOCK.ToString());
			}
			else if(type == PlayerData.PLAYER_TYPE.WIZARD)
			{
				description.text = CustomLocalization.Get("character_lock_des").Replace("[NUMBER]", PlayerData.MAGIC_UNLOCK.ToString());
			}
			else if(type == PlayerData.PLAYER_TYPE.ASSASSIN)
			{
				description.text = CustomLocalization.Get("character_lock_des").Replace("[NUMBER]", PlayerData.ASSASSIN_UNLOCK.ToString());
			}
		}
		else
		{
			if(type == PlayerData.PLAYER_TYPE.KNIGHT)
			{
				description.text = CustomLocalization.Get("knight_intro"); 
			}
			else if(type == PlayerData.PLAYER_TYPE.ARCHER)
			{
				description.text = CustomLocalization.Get("elf_intro");
			}
			else if(type == PlayerData.PLAYER_TYPE.WIZARD)
			{
				description.text = CustomLocalization.Get("magician_intro");
			}
			else if(type == PlayerData.PLAYER_TYPE.ASSASSIN)
			{
				description.text = CustomLocalization.Get("assassin_intro");
			}

			// Resets the icon from any earlier locked state; RefreshStatus runs only for unlocked
			// heroes.
			icon.color = Color.white;
			RefreshStatus();
		}
	}


	public void RefreshStatus()
	{
		// Shows either the select button or the selected marker, never both, depending on whether
		// this card's type is the stored selection.
		if(type == PlayerData.GetSelectedType())
		{
			btSelect.SetActive(false);
			selected.SetActive(true);
		}
		else
		{
			btSelect.SetActive(true);
			selected.SetActive(false);
		}

	}

	public void OnSelect()
	{
		PlayerData.PLAYER_TYPE previousType = PlayerData.GetSelectedType();
		// Stores the new selection, then lets PlayerProperties switch the active player to it.
		PlayerData.SetSelectedType(type);
        PlayerProperties.instance.OnChangePlayer(type);
        AudioManager.PlaySound("upgrade1");
        // This passes previousType, so this card takes on the previously selected hero's data and
        // type.
        Init(previousType);
	}




}
