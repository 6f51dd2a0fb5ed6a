/*
 * Singleton facade over Unity's Social API for sign-in, score reporting and showing the
 * leaderboard UI. Results are only logged, through a handler chosen by platform: iPhone uses the
 * IOS-tagged handler and every other platform the Android-tagged one. Nothing is returned to
 * callers, so success or failure shows only in the log.
 */
using System;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.Data
{
    public class SocialHelper
    {
        private static SocialHelper _Instance;

        private SocialHelper()
        {
        }

        public static SocialHelper Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new SocialHelper();
                }
                return _Instance;
            }
        }

        public void Authenticate(bool enableLog)
        {
            // The cast gives both branches a common delegate type, which method groups lack on
            // their own.
            Social.localUser.Authenticate(isIOS() ? (Action<bool>)onIOSAuthenticateHandler : onAndroidAuthenticateHandler);
        }

        private bool isIOS()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer;
        }

        private void onIOSAuthenticateHandler(bool result)
        {
            Debuger.Log("[SocialHelper IOS]: Authenticate result = " + result);
        }

        private void onAndroidAuthenticateHandler(bool result)
        {
            Debuger.Log("[SocialHelper Android]: Authenticate result = " + result);
        }

        /// <summary>
        /// Reports to the leaderboard whose id is board; the result is only logged.
        /// </summary>
        public void ReportScore(long score, string board)
        {
            Social.ReportScore(score, board, isIOS() ? (Action<bool>)onIOSReportScoreHandler : onAndroidReportScoreHandler);
        }

        private void onIOSReportScoreHandler(bool result)
        {
            Debuger.Log("[SocialHelper IOS]: ReportScore result = " + result);
        }

        private void onAndroidReportScoreHandler(bool result)
        {
            Debuger.Log("[SocialHelper Android]: ReportScore result = " + result);
        }

        public void ShowLeaderBoard()
        {
            Debuger.Log("[SocialHelper]: ShowLeaderBoard");
            // Opens the platform's general leaderboard UI rather than a specific board.
            Social.ShowLeaderboardUI();
        }
    }
}
