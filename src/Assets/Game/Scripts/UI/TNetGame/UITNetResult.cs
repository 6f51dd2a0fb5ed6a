/*
 * Result screen for a TNet match. Reset fills each label row with a nickname and score, marks the
 * local player with an arrow, and shows the team panel with the local team's marker only in team
 * mode. Init keeps the instance in a static so IsOpen can tell whether the screen is showing,
 * which TNetGameManager waits on before loading the room scene. Releasing the close button closes
 * it.
 */
using Assets.Game.Scripts.TNetGame.Room;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI.TNetGame
{
    /// <summary>
    /// TNet match result: a row per player with self marked, and the team scores in the team mode.
    /// </summary>
    [AddComponentMenu("Game/UI/TNetGame/UITNetResult")]
    public class UITNetResult : UIBase
    {
        /// <summary>
        /// Set in Init and not cleared in Dispose, so IsOpen also checks activeSelf.
        /// </summary>
        private static UITNetResult _Instance;

        public UILabel[] lab_Nicknames;
        public UILabel[] lab_Scores;
        public GameObject[] gam_Arrows;
        public GameObject gam_Team;
        public UILabel lab_TeamRed;
        public UILabel lab_TeamBlue;
        public GameObject gam_MyTeamRed;
        public GameObject gam_MyTeamBlue;
        public GameObject but_Close;

        public override void Init()
        {
            _Instance = this;
            UIEventListener.Get(this.but_Close).onPress += this.onCloseButtonPressHandler;
        }

        public override void Reset()
        {
        }

        public void Reset(int gameMode, string[] nicknames, int[] scores, int selfIndex, int red, int blue, int teamColor)
        {
            // Rows beyond the number of players stay blank.
            for (int i = 0; i < this.lab_Nicknames.Length; i++)
            {
                // Rows are driven by the label count: lab_Scores and gam_Arrows need as many
                // entries, and scores needs one per shown nickname; e.g. 6 labels and 4 players
                // leave rows 4 and 5 blank.
                var used = i < nicknames.Length;
                this.lab_Nicknames[i].text = used ? nicknames[i] : string.Empty;
                this.lab_Scores[i].text = used ? scores[i].ToString() : string.Empty;
                // A selfIndex of -1 shows no arrow.
                this.gam_Arrows[i].SetActive(i == selfIndex);
            }
            var isTeam = gameMode == TNetRoomManager.MODE_TEAM;
            this.gam_Team.SetActive(isTeam);
            // Team scores are written even when the panel is hidden.
            this.lab_TeamRed.text = red.ToString();
            this.lab_TeamBlue.text = blue.ToString();
            this.gam_MyTeamRed.SetActive(isTeam && teamColor == TNetRoomPlayer.TEAM_RED);
            this.gam_MyTeamBlue.SetActive(isTeam && teamColor == TNetRoomPlayer.TEAM_BLUE);
        }

        public override void Dispose()
        {
            UIEventListener.Get(this.but_Close).onPress -= this.onCloseButtonPressHandler;
        }

        public static bool IsOpen()
        {
            // activeSelf, not activeInHierarchy: the screen counts as open even if a parent is
            // hidden.
            return _Instance != null && _Instance.myGameObject.activeSelf;
        }

        private void onCloseButtonPressHandler(GameObject go, bool state)
        {
            // Closes on release, not on press.
            if (!state)
            {
                gbb.GetUIManager.CloseUIAndClearUIBuffer(this.myGameObject);
            }
        }
    }
}
