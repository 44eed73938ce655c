/*
 * Singleton holding the current game state, which starts at GameWaitReady. Any code can read or
 * overwrite the state through gameState, whose setter accepts any value and enforces no transition
 * rules.
 */
using UnityEngine;

public class GameStateManager : Singleton<GameStateManager>
{
    public enum GameState
    {
        GameCruise,
        GameWaitReady,
        GameWaitToStart,
        GamePlaying,
        GameJump,
        GamePause,
        GameCrash,
        GameLevels,
        GameReplay,
        GameWaitCountDown,
        GameWaitToResume,
        GamePass,
        GameFail,
        GameShop,
        GameHelp,
        NGUIMain,
        NGUILevel,
        NGUISetting,
        NGUIShop,
        NGUIPaint,
        Idle,
    };

    GameState m_GameState;        
 
    void Awake()
    {
        InitInstance();
        GameSave save = GameSave.instance;
        m_GameState = GameState.GameWaitReady;
    }

    public GameState gameState
    {
        get
        {
            return m_GameState;
        }
        set
        {
            m_GameState = value;
        }
    }
}
