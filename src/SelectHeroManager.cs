/*
 * Fills the three hero buttons with the heroes other than the chosen one.
 */
using UnityEngine;

public class SelectHeroManager : MonoBehaviour {
    public ButtonHero[] heroes;
    void OnEnable () {
        // Types 1 to 3 map to buttons 0 to 2. The chosen hero's slot shows the knight instead, and
        // a chosen knight (0) leaves all three slots unchanged.
        int type = (int)PlayerData.GetSelectedType();
        for (int i = 1; i < 4; i++)
        {
            if (i == type)
            {
                heroes[i - 1].Init(PlayerData.PLAYER_TYPE.KNIGHT);
            }
            else
            {
                heroes[i - 1].Init((PlayerData.PLAYER_TYPE)i);
            }
        }
	}
}
