/*
 * Exposes Game Center leaderboards and achievements through a singleton component that survives
 * scene loads. Awake fills the leaderboard and achievement ID tables once and initializes
 * GameCenterManager. The report and submit methods then turn an enum value into an index into
 * those tables and pass the matching ID on. Indices at or past the end of a table are dropped
 * without any report.
 */
using UnityEngine;

namespace XQPlugins
{
    public class IOS_GameCenter : MonoBehaviour
    {
        /// <summary>
        /// Static, so Init and the table setup run only for the first component to wake, even if
        /// another is created later.
        /// </summary>
        private static bool IsInitialized = false;
        /// <summary>
        /// Ordered to match the GameCenterScore values: value 0 reports to the first ID, 1 to the
        /// second and 2 to the third.
        /// </summary>
        private string[] nLeaderBoardIds;
        private string[] nAchievements;

        private static IOS_GameCenter _instance;
        public static IOS_GameCenter instance
        {
            get
            {
                if (_instance == null)
                {
                    // Creates its own GameObject, so no scene object is needed. Awake runs during
                    // AddComponent, before the property returns.
                    _instance = new GameObject("IOS_GameCenter").AddComponent<IOS_GameCenter>();
                    DontDestroyOnLoad(_instance);
                }
                return _instance;
            }
        }

        private void Awake()
        {
            if (!IsInitialized)
            {
                //**    ********注意，须要比后台提前先把LeaderBoardId和成就配置在rofFly里面  **** ********
                nLeaderBoardIds = new string[]{
                                        "grp.RoofFLy.Levels",
                                        "grp.RoofFly.Score",
                                        "grp.RoofFly.Stars",
                                    };

                //**    ********注意，须要比后台提前先把LeaderBoardId和成就配置在rofFly里面  **** ********
                nAchievements = new string[] {

                                };

                GameCenterManager.Init();

                IsInitialized = true;
            }
        }

        /** 显示排行榜 */
        public void showLeaderBoard()
        {
            Debug.Log("showLeaderBoard");
            GameCenterManager.ShowLeaderboards();
        }

        /** 显示成就 */
        public void showAchievements()
        {
            Debug.Log("showAchievements");
            GameCenterManager.ShowAchievements();
        }

        /** 上传数据 */
        public void reportScore(int score, GameCenterScore index)
        {
            Debug.Log("******上传分数:" + index + " 分数:" + score);

            // A score index of 3 or more lies past the three IDs and is ignored without a report.
            if ((int)index >= nLeaderBoardIds.Length)
            {
                return;
            }

            GameCenterManager.ReportScore(score, nLeaderBoardIds[(int)index], 0L);
        }

        /** 上传成就 */
        public void submitAchievement(float percent, GameCenterAchievement index)
        {
            Debug.Log("******上传成就:" + index + " 百分比:" + percent);

            if ((int)index >= nAchievements.Length)
            {
                return;
            }

            // percent is scaled by 100 before sending, so 0.5 is submitted as 50.
            GameCenterManager.SubmitAchievement(percent * 100, nAchievements[(int)index], false);
        }

        /** 上传成就 */
        public void submitAchievement(GameCenterAchievement index)
        {
            Debug.Log("******上传成就:" + index);

            if ((int)index >= nAchievements.Length)
            {
                return;
            }

            // Submits a full 100, the same value the other overload sends for a percent of 1.
            GameCenterManager.SubmitAchievement(100, nAchievements[(int)index], false);
        }

        /** 重置成就 */
        public void resetAchievements()
        {
            GameCenterManager.ResetAchievements();
        }

        private void OnScoresListLoaded(SA.Common.Models.Result res)
        {

        }

        private void OnAuthFinished(SA.Common.Models.Result res)
        {
        }
    }
}
