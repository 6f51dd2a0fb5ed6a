/*
 * Serializable record of what the game keeps locally for one player: settings, gold, statistics,
 * car ownership, gold-box timing, nickname and best scores for each mode. The constructor sets the
 * starting state, so a newly created object represents a player with no progress.
 */
using System;
using System.Collections.Generic;

namespace Assets.Game.Scripts.Data
{
    [Serializable]
    public class GameLocalData
    {
        public int language;
        public bool isEnableListener;
        public bool isEnableShadow;
        public int controlMode;
        public int guid;
        public int gold;
        public int bestScore;
        public int games;
        public int deaths;
        public int kills;
        public int selectCarID;
        /// <summary>
        /// The constructor seeds this list with car 1, so a new record never starts with an empty
        /// list.
        /// </summary>
        public List<int> ownedCarIDs;
        public int getGoldBoxNumber;
        public long nextGetGoldBoxTime;
        public string nickname;
        public int bestScoreCollectionMode;
        public int bestScoreDestroyMode;
        public int bestScoreOccupyMode;
        public int bestTimeOccupyMode;

        public GameLocalData()
        {
            language = 0;
            isEnableListener = true;
            isEnableShadow = true;
            controlMode = 0;
            guid = 0;
            gold = 0;
            bestScore = 0;
            games = 0;
            deaths = 0;
            kills = 0;
            // Starts at -1, which is not in ownedCarIDs; only car 1 is owned at the start.
            selectCarID = -1;
            ownedCarIDs = new List<int>();
            ownedCarIDs.Add(1);
            getGoldBoxNumber = 0;
            nextGetGoldBoxTime = 0;
            nickname = ConstValue.GetRandomNickname();
            bestScoreCollectionMode = 0;
            bestScoreDestroyMode = 0;
            bestScoreOccupyMode = 0;
            bestTimeOccupyMode = 0;
        }
    }
}
