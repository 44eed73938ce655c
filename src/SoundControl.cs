/*
 * Plays one-shot sound effects chosen by `SoundEnum` through `NGUITools.PlaySound`, and skips them
 * while the saved sound setting is off. Clips are loaded from Resources the first time they are
 * asked for and kept in a static array indexed by the enum value. Because the array is static,
 * every instance shares the cache. The object survives scene loads.
 */
using UnityEngine;

/// <summary>
/// 声音控制
/// </summary>
public class SoundControl : Singleton<SoundControl>
{
    /// <summary>
    /// The array is sized by the `Length` member, so there is one slot per sound; a null slot means
    /// the clip is not loaded yet or failed to load.
    /// </summary>
    private static AudioClip[] _AudioClips = new AudioClip[(int)SoundEnum.Length];

    void Awake()
    {
        InitInstance();
        // `DontDestroyOnLoad` keeps this object, and its ability to play sounds, alive across
        // level loads.
        DontDestroyOnLoad(gameObject);
    }

    public void PlaySound(SoundEnum _audio)
    {
        // Returning before the lookup means clips are never loaded while sound is off.
        if (!GameSave.instance.sound)
        {
            return;
        }

        AudioClip _audioClip = UpdateAudioClip(_audio);

        // A Unity object evaluates to false when it is null, so a failed load reaches the error
        // branch.
        if (_audioClip)
        {
            NGUITools.PlaySound(_audioClip);
        }
        else
        {
            Debug.LogError("audio = null" + _audio);
        }
    }


    /// <summary>
    /// 按枚举加载音频
    /// </summary>
    /// <param name="_audio"></param>
    private AudioClip UpdateAudioClip(SoundEnum _audio)
    {
        // `Length` only counts the members and has no clip, so it returns null without touching
        // the array.
        if (_audio == SoundEnum.Length)
        {
            return (null);
        }

        // A null slot is filled here; a slot that stayed null after a failed load is retried, and
        // logs again, on every call.
        if (_AudioClips[(int)_audio] == null)
        {
            AudioClip _audioClip = null;
            switch (_audio)
            {
                //刹车音
                case SoundEnum.Brake:
                    _audioClip = getAudioClip("Audio/Sound/brake");
                    break;
                //齿轮声
                case SoundEnum.Gears:
                    _audioClip = getAudioClip("Audio/Sound/Gears");
                    break;
                //喇叭
                case SoundEnum.CarHorns:
                    _audioClip = getAudioClip("Audio/Sound/CarHorns");
                    break;
                //升级	
                case SoundEnum.LevelUp:
                    _audioClip = getAudioClip("Audio/Sound/LevelUp");
                    break;
                //gameover
                case SoundEnum.GameOver:
                    _audioClip = getAudioClip("Audio/Sound/GameOver");
                    break;
                    //进入
                case SoundEnum.TeachIn:
                    _audioClip = getAudioClip("Audio/Sound/TeachIn");
                    break;
                //退出
                case SoundEnum.TeachOut:
                    _audioClip = getAudioClip("Audio/Sound/TeachOut");
                    break;
                //发动机
                case SoundEnum.Engine:
                    _audioClip = getAudioClip("Audio/Sound/Engine");
                    break;
                //碰撞
                case SoundEnum.Crash:
                    _audioClip = getAudioClip("Audio/Sound/Crash");
                    break;
                //当前成绩
                case SoundEnum.ScoreCur:
                    _audioClip = getAudioClip("Audio/Sound/ScoreCur");
                    break;
                //获得最高分
                case SoundEnum.ScoreBest:
                    _audioClip = getAudioClip("Audio/Sound/HighScore");
                    break;
                //复活音效
                case SoundEnum.ReLive:
                    _audioClip = getAudioClip("Audio/Sound/ReLive");
                    break;
                //按钮
                case SoundEnum.Button:
                    _audioClip = getAudioClip("Audio/Sound/Button");
                    break;
                //获得X星星
                case SoundEnum.Star:
                    _audioClip = getAudioClip("Audio/Sound/Star");
                    break;
                //获得X积分
                case SoundEnum.Score:
                    _audioClip = getAudioClip("Audio/Sound/Score");
                    break;
                case SoundEnum.TireImpact:
                    // Resources paths omit the file extension and must match the asset name
                    // exactly, spaces included.
                    _audioClip = getAudioClip("Audio/Sound/tire impact mid 2");
                    break;
                // An unhandled value stores null, so the switch and this log run again on every
                // later request.
                default: 
                    Debug.Log("！！！！！！！！！！！！！！没有枚举" + _audio + "的音效");
                    break;
            }
            _AudioClips[(int)_audio] = _audioClip;
        }
        return (_AudioClips[(int)_audio]);
    }
    private AudioClip getAudioClip(string path)
    {
        AudioClip _audioClip = null;
        // `Resources.Load` gives null when there is no asset at the path, and `as` gives null when
        // the asset is not an `AudioClip`; both cases log the error below.
        _audioClip = Resources.Load(path) as AudioClip;

        if (_audioClip == null)
        {
            Debug.LogError("！！！！！！！！！！！！！！音效位置：" + path + "错误");
        }
        return (_audioClip);
    }
}
