/*
 * Refreshes a character stats panel each time it is enabled. It reads the player's data from
 * GameManager, then fills in the name, level, HP and MP, and replays the scale tween.
 */
using UnityEngine;

public class CharacterStatic : MonoBehaviour
{
		public UILabel name;
		public UILabel level;
		public UILabel hp;
		public UILabel mp;
		private PlayerData player;

		void OnEnable ()
		{
				player = GameManager.instance.player.GetComponent<PLayerController> ().GetPlayerData ();
				// GetType here is PlayerData's own method returning PLAYER_TYPE; a type with no
				// case keeps the name text from before.
				switch (player.GetType ()) {
				case PlayerData.PLAYER_TYPE.ARCHER:
						name.text = CustomLocalization.Get ("elf_archer");
						break;
				case PlayerData.PLAYER_TYPE.ASSASSIN:
						name.text = CustomLocalization.Get ("assassin");
						break;
				case PlayerData.PLAYER_TYPE.KNIGHT:
						name.text = CustomLocalization.Get ("si_knight");
						break;
				case PlayerData.PLAYER_TYPE.WIZARD:
						name.text = CustomLocalization.Get ("d_magician");
						break;
				}
				level.text = "Lv: " + player.GetLevel ().ToString ();
				TweenScale ts = GetComponent<TweenScale> ();
				ts.ResetToBeginning ();
				ts.PlayForward ();
				// The values are cast to int, which truncates: 45.7 of 120 shows as 45/120.
				hp.text = "HP: " + ((int)player.GetHealth ()).ToString () + "/" + ((int)player.GetHealthMax ()).ToString ();
				mp.text = "MP: " + ((int)player.GetMana ()).ToString () + "/" + ((int)player.GetManaMax ()).ToString ();
		}
}
