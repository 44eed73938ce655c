/*
 * Keeps one in-memory copy of the player's settings, purchases and per-level progress, and writes
 * each change to storage. Plain settings (sound, controls, quality, current car) use PlayerPrefs.
 * Unlock flags, car ownership, skins, level state and best time use ObscuredPrefs, which is locked
 * to the device before anything is read. The constructor runs on first access to the lazy instance
 * property: it loads all keys, derives each level's stars and score from its best time with
 * GameTools, and reports totals through IOS_GameCenter. Setters update GameData first, then write
 * and save the matching key.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameSave
{
    private static GameSave _instance = null;

    /// <summary>
    /// The methods below use the same key strings as literals. Changing a constant here does not
    /// change what is read or written.
    /// </summary>
    public struct GameDataKey
    {
        public const string nKeySound = "sound";
        public const string nKeyControlDirection = "controlDirection";
        public const string nKeyControlMode = "controlMode";
        public const string nKeyQuality = "Quality";
        public const string nKeyCarType = "cartype";
        public const string nKeyCarSkin = "carpaint";
        public const string nKeyScoreDouble = "scoredouble";
        public const string nKeySkinOwned = "skinowned";
        public const string nOOOwnedCar = "OOCarOwned";
        public const string nOOKeyLevelState = "OOLevelState";
        public const string nOOKeyLevelTime = "OOLevelTime";
        public const string nOOKeyRewindTime = "OOKeyRewindTime";
        public const string nOOKeyRemoveAds = "OOKeyRemoveAds";
        public const string nKeyFirstLogin = "KeyFirstLogin";
    }

    /// <summary>
    /// A value type: GetLevelData returns a copy, so edits to its result never reach nLevelDatas.
    /// The methods in this class write into the array elements in place instead.
    /// </summary>
    public struct LevelData
    {
        public GameSave.LevelState nLevelState;
        public int nUsedTime;
        public int nStar;
        public int nScore;

        public string dataString()
        {
            return " nlevelstate " + this.nLevelState.ToString() + " nusedtime " + this.nUsedTime + " nstar " + this.nStar + " nscore " + this.nScore;
        }
    }

    public class GameData
    {
        public bool nSound;
        public PlayerControlDirection nControlDirection;
        public PlayerControlMode nControlMode;
        public GameSave.Quality nQuality;
        public CarType m_carType;
        public bool[] bOwned;
        public int[] nCarSkin;
        public GameSave.LevelData[] nLevelDatas;
        public bool bRewindTime;
        public bool bRemoveAds;
        public bool bDouble;
        public bool bOwnedSkin;
        private bool bFirstLogin;

        public GameData()
        {
            // Load and reset loops run over bOwned.Length, so with one slot only car 0's ownership
            // key is loaded or cleared there.
            this.bOwned = new bool[1];
            // Twenty levels, matching the hard-coded loop bounds of 20 and the level < 19 guard in
            // SetLevelPass.
            this.nLevelDatas = new GameSave.LevelData[20];
            // One skin slot per car value, car3 being the highest.
            this.nCarSkin = new int[(int)CarType.car3 + 1];
        }

        /// <summary>
        /// Setting this property also writes and saves the key at once. The assignment in
        /// loadGameData therefore rewrites the value it just read.
        /// </summary>
        public bool BFirstLogin
        {
            get
            {
                return this.bFirstLogin;
            }

            set
            {
                this.bFirstLogin = value;
                ObscuredPrefs.SetBool("KeyFirstLogin", value);
                ObscuredPrefs.Save();
            }
        }
    }

    public enum LevelState
    {
        Lock,
        UnLock,
        Pass
    }

    public enum Quality
    {
        High,
        Low
    }

    public GameData m_gameData;
    public GameSave()
    {
        this.m_gameData = new GameData();
        // Device locking and the foreign-save handler are set before ForceLockToDeviceInit and
        // before loadGameData reads any key, so they are in effect for those reads.
        ObscuredPrefs.lockToDevice = ObscuredPrefs.DeviceLockLevel.Strict;
        ObscuredPrefs.onPossibleForeignSavesDetected = callBack_PossibleForeignSavesDetected;
        ObscuredPrefs.ForceLockToDeviceInit();
        this.loadGameData();
        // Reporting right after loading sends the stored totals at startup, before any level is
        // played.
        this.reportScore();
    }

    /// <summary>
    /// Created on first access. That first access performs all the storage reads and the score
    /// reporting done in the constructor.
    /// </summary>
    public static GameSave instance
    {
        get
        {
            if (GameSave._instance == null)
            {
                GameSave._instance = new GameSave();
            }
            return GameSave._instance;
        }
    }

    /// <summary>
    /// Resets progress and purchases to a new game: every car unowned; every level Lock with zero
    /// time, score and stars; rewind and ad removal off; then car 0 owned and level 0 UnLock. The
    /// loop first writes level 0 as Lock, and it is then rewritten as UnLock. bDouble and
    /// bOwnedSkin are cleared in memory only: their keys, and the settings kept in PlayerPrefs, are
    /// not written here.
    /// </summary>
    private void callBack_PossibleForeignSavesDetected()
    {
        // reset all data;
        for (int i = 0; i < this.m_gameData.bOwned.Length; i++)
        {
            this.m_gameData.bOwned[i] = false;
            ObscuredPrefs.SetBool("OOCarOwned" + i, this.m_gameData.bOwned[i]);
        }

        for (int i = 0; i < 20; i++)
        {
            this.m_gameData.nLevelDatas[i].nLevelState = GameSave.LevelState.Lock;            
            ObscuredPrefs.SetInt("OOLevelState" + this.levelString(i), (int)this.m_gameData.nLevelDatas[i].nLevelState);
            this.m_gameData.nLevelDatas[i].nUsedTime = 0;
            ObscuredPrefs.SetInt("OOLevelTime" + this.levelString(i), 0);
            this.m_gameData.nLevelDatas[i].nScore = 0;
            this.m_gameData.nLevelDatas[i].nStar = 0;
        }

        this.m_gameData.bRewindTime = false;
        ObscuredPrefs.SetBool("OOKeyRewindTime", this.m_gameData.bRewindTime);

        this.m_gameData.bRemoveAds = false;
        ObscuredPrefs.SetBool("OOKeyRemoveAds", this.m_gameData.bRemoveAds);

        this.m_gameData.bDouble = false;
        this.m_gameData.bOwnedSkin = false;

        this.m_gameData.bOwned[0] = true;
        this.m_gameData.nLevelDatas[0].nLevelState = GameSave.LevelState.UnLock;
        ObscuredPrefs.SetInt("OOLevelState" + this.levelString(0), (int)this.m_gameData.nLevelDatas[0].nLevelState);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Calls SetLevelUnlock for each of the 20 levels, so each one saves separately. Passed levels
    /// keep Pass.
    /// </summary>
    public void SetAllLevelUnlock()
    {
        for (int i = 0; i < 20; i++)
        {
            this.SetLevelUnlock(i);
        }
    }

    /// <summary>
    /// Returns false at the first level still in Lock. UnLock and Pass both count as unlocked.
    /// </summary>
    public bool IsUnlockAllLevels()
    {
        bool result = true;
        for (int i = 0; i < 20; i++)
        {
            if (this.m_gameData.nLevelDatas[i].nLevelState == GameSave.LevelState.Lock)
            {
                result = false;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Only promotes Lock to UnLock and leaves Pass untouched, but it writes and saves the level's
    /// state key in either case. level must be 0 to 19, or the array access throws.
    /// </summary>
    public void SetLevelUnlock(int level)
    {
        if (this.m_gameData.nLevelDatas[level].nLevelState == GameSave.LevelState.Lock)
        {
            this.m_gameData.nLevelDatas[level].nLevelState = GameSave.LevelState.UnLock;
        }
        ObscuredPrefs.SetInt("OOLevelState" + this.levelString(level), (int)this.m_gameData.nLevelDatas[level].nLevelState);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Records a finished run; times under 4 are ignored. A stored time under 4 (0 means no record)
    /// is replaced. Otherwise the smaller time wins: stored 50 and new 42 gives 42, while new 61
    /// keeps 50. Score and stars are then recomputed from that best time, with the score doubled
    /// when bDouble is on. Only state and time are stored; score and stars are derived again on
    /// every load.
    /// </summary>
    public void SetLevelPass(int level, int usedtime)
    {
        if (usedtime < 4)
        {
            return;
        }
        this.m_gameData.nLevelDatas[level].nLevelState = GameSave.LevelState.Pass;
        if (this.m_gameData.nLevelDatas[level].nUsedTime < 4)
        {
            this.m_gameData.nLevelDatas[level].nUsedTime = usedtime;
        }
        else
        {
            this.m_gameData.nLevelDatas[level].nUsedTime = ((this.m_gameData.nLevelDatas[level].nUsedTime <= usedtime) ? this.m_gameData.nLevelDatas[level].nUsedTime : usedtime);
        }

        this.m_gameData.nLevelDatas[level].nScore = GameTools.getScoreByTime(level, this.m_gameData.nLevelDatas[level].nUsedTime);
        if (this.m_gameData.bDouble)
        {
            this.m_gameData.nLevelDatas[level].nScore = this.m_gameData.nLevelDatas[level].nScore * 2;
        }
        this.m_gameData.nLevelDatas[level].nStar = GameTools.getStarNumber(level, this.m_gameData.nLevelDatas[level].nUsedTime);

        // level < 19 keeps level + 1 inside the 20-entry array. The next level is only promoted
        // from Lock, so an already passed one stays Pass.
        if (level < 19 && this.m_gameData.nLevelDatas[level + 1].nLevelState == GameSave.LevelState.Lock)
        {
            this.m_gameData.nLevelDatas[level + 1].nLevelState = GameSave.LevelState.UnLock;
            ObscuredPrefs.SetInt("OOLevelState" + this.levelString(level + 1), (int)this.m_gameData.nLevelDatas[level + 1].nLevelState);
        }

        ObscuredPrefs.SetInt("OOLevelState" + this.levelString(level), (int)this.m_gameData.nLevelDatas[level].nLevelState);
        ObscuredPrefs.SetInt("OOLevelTime" + this.levelString(level), this.m_gameData.nLevelDatas[level].nUsedTime);
        ObscuredPrefs.Save();
        Debug.Log(this.m_gameData.nLevelDatas[level].dataString());
        // Totals change with this pass, so they are reported again.
        this.reportScore();
    }

    /// <summary>
    /// Two-digit, underscore-prefixed suffix for per-level keys: level 3 gives "_03", so its state
    /// key is "OOLevelState_03".
    /// </summary>
    private string levelString(int level)
    {
        return "_" + level.ToString("d2");
    }

    /// <summary>
    /// Counts Pass levels and sums their score and stars. Locked or unlocked levels add nothing,
    /// even if they hold a stored time.
    /// </summary>
    private void reportScore()
    {
        int totalScore = 0;
        int passedLevels = 0;
        int totalStars = 0;
        for (int i = 0; i < 20; i++)
        {
            if (this.m_gameData.nLevelDatas[i].nLevelState == GameSave.LevelState.Pass)
            {
                passedLevels++;
                totalScore += this.m_gameData.nLevelDatas[i].nScore;
                totalStars += this.m_gameData.nLevelDatas[i].nStar;
            }
        }
        XQPlugins.IOS_GameCenter.instance.reportScore(totalScore, XQPlugins.GameCenterScore.Score);
        XQPlugins.IOS_GameCenter.instance.reportScore(passedLevels, XQPlugins.GameCenterScore.Level);
        XQPlugins.IOS_GameCenter.instance.reportScore(totalStars, XQPlugins.GameCenterScore.Stars);
    }

    /// <summary>
    /// Like SetLevelPass, but it stores only state and best time. Runs of 4 or less are ignored. It
    /// does not recompute score or stars, unlock the next level, or report totals. The stored time
    /// is replaced when the new one is smaller or the old one is under 4.
    /// </summary>
    public void SetLevelData(int level, int usedtime)
    {
        if (usedtime <= 4)
        {
            return;
        }
        this.m_gameData.nLevelDatas[level].nLevelState = GameSave.LevelState.Pass;
        if (this.m_gameData.nLevelDatas[level].nUsedTime > usedtime || this.m_gameData.nLevelDatas[level].nUsedTime < 4)
        {
            this.m_gameData.nLevelDatas[level].nUsedTime = usedtime;
        }
        ObscuredPrefs.SetInt("OOLevelState" + this.levelString(level), (int)this.m_gameData.nLevelDatas[level].nLevelState);
        ObscuredPrefs.SetInt("OOLevelTime" + this.levelString(level), this.m_gameData.nLevelDatas[level].nUsedTime);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// type is only range-checked against CAR_C and CAR_MAXNUM; every valid car reads the same
    /// level array. Out-of-range input gives a default LevelData, whose state is Lock (value 0) and
    /// whose numbers are 0.
    /// </summary>
    public GameSave.LevelData GetLevelData(CarType type, int level)
    {
        if (type >= CarType.CAR_MAXNUM || type < CarType.CAR_C || level >= 20 || level < 0)
        {
            return default(GameSave.LevelData);
        }
        return this.m_gameData.nLevelDatas[level];
    }

    /// <summary>
    /// Reads every key, with first-run defaults: sound on, controlMode 2, and 0 for the other
    /// settings.
    /// </summary>
    private void loadGameData()
    {
        this.m_gameData.nSound = (PlayerPrefs.GetInt("sound", 1) == 1);
        this.m_gameData.nControlDirection = (PlayerControlDirection)PlayerPrefs.GetInt("controlDirection", 0);
        this.m_gameData.nControlMode = (PlayerControlMode)PlayerPrefs.GetInt("controlMode", 2);
        this.m_gameData.nQuality = (GameSave.Quality)PlayerPrefs.GetInt("Quality", 0);
        this.m_gameData.m_carType = (CarType)PlayerPrefs.GetInt("cartype", 0);

        // Control settings are copied into PlayerControlConfig, which the controlDirection and
        // controlMode setters also keep in sync.
        PlayerControlConfig.playerControlDirection = this.m_gameData.nControlDirection;
        PlayerControlConfig.playerControlMode = this.m_gameData.nControlMode;

        this.m_gameData.BFirstLogin = ObscuredPrefs.GetBool("KeyFirstLogin", true);
        
        this.m_gameData.bDouble = ObscuredPrefs.GetBool("scoredouble", false);
        this.m_gameData.bRewindTime = ObscuredPrefs.GetBool("OOKeyRewindTime", false);
        this.m_gameData.bRemoveAds = ObscuredPrefs.GetBool("OOKeyRemoveAds", false);

        // Stars and score are never stored. They are derived from the saved best time on each
        // load, and the score is doubled here when bDouble is on. A missing state key gives 0,
        // which is Lock.
        for (int i = 0; i < 20; i++)
        {
            this.m_gameData.nLevelDatas[i].nLevelState = (GameSave.LevelState)ObscuredPrefs.GetInt("OOLevelState" + this.levelString(i), 0);
            this.m_gameData.nLevelDatas[i].nUsedTime = ObscuredPrefs.GetInt("OOLevelTime" + this.levelString(i), 0);
            this.m_gameData.nLevelDatas[i].nStar = GameTools.getStarNumber(i, this.m_gameData.nLevelDatas[i].nUsedTime);
            this.m_gameData.nLevelDatas[i].nScore = GameTools.getScoreByTime(i, this.m_gameData.nLevelDatas[i].nUsedTime);
            if (this.m_gameData.bDouble)
            {
                this.m_gameData.nLevelDatas[i].nScore = this.m_gameData.nLevelDatas[i].nScore * 2;
            }

        }

        for (int i = 0; i < this.m_gameData.bOwned.Length; i++)
        {
            this.m_gameData.bOwned[i] = ObscuredPrefs.GetBool("OOCarOwned" + i, false);
        }

        for (int i = 0; i < this.m_gameData.nCarSkin.Length; i++)
        {
            this.m_gameData.nCarSkin[i] = ObscuredPrefs.GetInt("carpaint" + i, 0);
        }
        this.m_gameData.bOwnedSkin = ObscuredPrefs.GetBool("skinowned", false);

        // Car 0 is always owned and level 0 is at least UnLock, so a new or reset save can start
        // play.
        this.m_gameData.bOwned[0] = true;
        if (this.m_gameData.nLevelDatas[0].nLevelState == GameSave.LevelState.Lock)
        {
            this.m_gameData.nLevelDatas[0].nLevelState = GameSave.LevelState.UnLock;
            ObscuredPrefs.SetInt("OOLevelState" + this.levelString(0), 1);
        }
    }

    public bool SkinOwned 
    {
        get 
        {
            return this.m_gameData.bOwnedSkin;
        }
        set
        {
            this.m_gameData.bOwnedSkin = value;
            ObscuredPrefs.SetBool("skinowned", value);
            ObscuredPrefs.Save();
        }
    }

    /// <summary>
    /// Marks car a owned in memory and under key "OOCarOwned" + a; a must be a valid bOwned index.
    /// </summary>
    public void BuyCar(int a)
    {
        this.m_gameData.bOwned[a] = true;
        ObscuredPrefs.SetBool("OOCarOwned" + a, true);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// The skin slot is the CarType's integer value, and the key is "carpaint" plus that number,
    /// matching what loadGameData reads.
    /// </summary>
    public void SetCarSkin(CarType type, int skin)
    {
        this.m_gameData.nCarSkin[(int)type] = skin;
        ObscuredPrefs.SetInt("carpaint" + (int)type, skin);
        ObscuredPrefs.Save();
    }
    public int GetCarSkin(CarType type)
    {
        return this.m_gameData.nCarSkin[(int)type];
    }

    public GameSave.Quality quality
    {
        get
        {
            return this.m_gameData.nQuality;
        }
        set
        {
            this.m_gameData.nQuality = value;
            // Stores 1 for Low and 0 otherwise, matching the enum values High = 0 and Low = 1 that
            // loadGameData casts back.
            PlayerPrefs.SetInt("Quality", (this.m_gameData.nQuality == GameSave.Quality.Low) ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public bool sound
    {
        get
        {
            return this.m_gameData.nSound;
        }
        set
        {
            this.m_gameData.nSound = value;
            PlayerPrefs.SetInt("sound", this.m_gameData.nSound ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public PlayerControlDirection controlDirection
    {
        get
        {
            return this.m_gameData.nControlDirection;
        }
        set
        {
            this.m_gameData.nControlDirection = value;
            // Copied into PlayerControlConfig before saving, so code reading that config sees the
            // change at once.
            PlayerControlConfig.playerControlDirection = this.m_gameData.nControlDirection;
            PlayerPrefs.SetInt("controlDirection", (int)this.m_gameData.nControlDirection);
            PlayerPrefs.Save();
        }
    }

    public bool ScoreDouble
    {
        get
        {
            return this.m_gameData.bDouble;
        }

        set
        {
            this.m_gameData.bDouble = value;
            ObscuredPrefs.SetBool("scoredouble", value);
            ObscuredPrefs.Save();
            if (!value)
            {
                return;
            }

            // Turning doubling on reloads all data, so every level's score is recomputed and
            // doubled. Turning it off returns before this point, leaving scores in memory as they
            // are until the next load.
            this.loadGameData();
            // The visible level list is refreshed next: the shop level layer in the NGUIShop
            // state, or the in-game level and pass layers in GameShop when GameUIManager exists.
            if (Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.NGUIShop)
            {
                Singleton<LevelLayer>.instance.updateAllLevels();
            }
            if (Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.GameShop && GameUIManager.instance != null)
            {
            	GameUIManager.instance.m_GameLevelLayer.updateAllLevels();
            	GameUIManager.instance.m_GamePassLayer.initLayer();
            }
        }
    }

    public PlayerControlMode controlMode
    {
        get
        {
            return this.m_gameData.nControlMode;
        }
        set
        {
            this.m_gameData.nControlMode = value;
            // Same sync as controlDirection: PlayerControlConfig is updated before the value is
            // saved.
            PlayerControlConfig.playerControlMode = this.m_gameData.nControlMode;
            PlayerPrefs.SetInt("controlMode", (int)this.m_gameData.nControlMode);
            PlayerPrefs.Save();
        }
    }

    public CarType currentCar
    {
        get
        {
            return this.m_gameData.m_carType;
        }
        set
        {
            Debug.Log("current car " + value);
            this.m_gameData.m_carType = value;
            PlayerPrefs.SetInt("cartype", (int)this.m_gameData.m_carType);
            PlayerPrefs.Save();
        }
    }

    public bool removeAds
    {
        get
        {
            return this.m_gameData.bRemoveAds;
        }
        set
        {
            this.m_gameData.bRemoveAds = value;
            ObscuredPrefs.SetBool("OOKeyRemoveAds", this.m_gameData.bRemoveAds);
            ObscuredPrefs.Save();
        }
    }

    public bool rewindTime
    {
        get
        {
            return this.m_gameData.bRewindTime;
        }
        set
        {
            this.m_gameData.bRewindTime = value;
            ObscuredPrefs.SetBool("OOKeyRewindTime", this.m_gameData.bRewindTime);
            ObscuredPrefs.Save();
        }
    }

    /// <summary>
    /// True only when all six purchase flags are on: rewind, ad removal, cars 1 and 2, score
    /// doubling and skin. It returns at the first one that is off.
    /// </summary>
    public bool isUnLockAll()
    {
        if (!this.rewindTime)
        {
            return false;
        }
        if (!this.removeAds)
        {
            return false;
        }
        if (!this.m_gameData.bOwned[1])
        {
            return false;
        }
        if (!this.m_gameData.bOwned[2])
        {
            return false;
        }
        if (!this.ScoreDouble)
        {
            return false;
        }
        if (!this.SkinOwned)
        {
            return false;
        }
        return true;
    }
}
