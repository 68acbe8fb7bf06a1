/*
 * Switches between four menu boards (item, skill, hero, ranking). Each board pairs a tab label
 * with a detail view, both picked by the enum's integer value. The click handlers call ChangeBoard
 * and then play the page sound.
 */
using UnityEngine;

public class BoardController : MonoBehaviour {
    public enum BOARD_ID
    {
        ITEM,SKILL,HERO,RANKING
    }

    /// <summary>
    /// Serves as the index into both arrays, so boardOptions and detailViews must list their
    /// entries in the enum order ITEM, SKILL, HERO, RANKING, with at least four each.
    /// </summary>
    public BOARD_ID selectedBoard;
    public UILabel[] boardOptions;
    public GameObject[] detailViews;
    // Use this for initialization
    void Start()
    {
        // Only the field is set here. The label colors and active views come from the scene, so
        // the scene must already show the ranking board as selected.
        selectedBoard = BOARD_ID.RANKING;
    }

    private void ChangeBoard(BOARD_ID pID)
    {
        // Selecting the board that is already shown does nothing, so the view is never deactivated
        // and reactivated.
        if (selectedBoard != pID)
        {
            // The old tab is reset to white and its view hidden before the index moves. The new
            // tab is then marked yellow and its view shown.
            boardOptions[(int)selectedBoard].color = Color.white;
            detailViews[(int)selectedBoard].SetActive(false);
            selectedBoard = pID;
            boardOptions[(int)selectedBoard].color = Color.yellow;
            detailViews[(int)selectedBoard].SetActive(true);
        }
    }
    public void OnItemClick()
    {
        ChangeBoard(BOARD_ID.ITEM);
        AudioManager.PlaySound("create_page");
    }
    public void OnSkillClick()
    {
        ChangeBoard(BOARD_ID.SKILL);
        AudioManager.PlaySound("create_page");
    }
    public void OnHeroClick()
    {
        ChangeBoard(BOARD_ID.HERO);
        AudioManager.PlaySound("create_page");
    }
    public void OnRankingClick()
    {
        ChangeBoard(BOARD_ID.RANKING);
        AudioManager.PlaySound("create_page");
    }

}
