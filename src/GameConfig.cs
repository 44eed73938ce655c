public class GameConfig
{
    /// <summary>
    /// 关卡最大数量
    /// </summary>
    public const int levelMAX = 20;

    /// <summary>
    /// 每页显示的关卡数量
    /// </summary>
    public const int onePageLevels = 10;

    /// <summary>
    /// The width the UI is laid out for; GameTools.GetDisplayWidth never returns less.
    /// </summary>
    public const float Max_width = 1920f;

    /// <summary>
    /// 当前关卡
    /// </summary>
    private static int level = 0;

    /// <summary>
    /// Static state lasts for the whole process and is shared by every scene until set again.
    /// </summary>
    public static int Level
    {
        get { return GameConfig.level; }
        set{ GameConfig.level = value; }
    }

    public static ControlMode PlayerControlMode
    {
        get { return GameConfig.playerControlMode; }
        set { GameConfig.playerControlMode = value; }
    }

    public static PlayerState PlayerState
    {
        get { return GameConfig.playerState; }
        set { GameConfig.playerState = value; }
    }

    public static bool IsPathOver
    {
        get { return GameConfig.isPathOver; }
        set { GameConfig.isPathOver = value; }
    }

    /// <summary>
    /// Read-only; only its false initializer sets it.
    /// </summary>
    public static bool NNight
    {
        get { return nNight; }
    }

    public static void ComputeNightLevel()
    {
    }

    /// <summary>
    /// 当前的路径是否画完
    /// </summary>
    private static bool isPathOver = false;

    /// <summary>
    /// 玩家状态
    /// </summary>
    private static PlayerState playerState = global::PlayerState.Play;

    /// <summary>
    /// 玩家的操作模式，车头的旋转模式都是车子旋转，车身的旋转都是车子镜像翻转
    /// </summary>
    private static ControlMode playerControlMode = ControlMode.Car;

    public static GameLanguage m_language = GameLanguage.CHINESE;

    private static bool nNight = false;

    /// <summary>
    /// One value per level, 20 entries to match levelMAX; index with a zero-based level.
    /// </summary>
    public static float[] DiffDegree = new float[] 
    {
        1.0f, 1.1f, 1.1f, 1.1f, 1.2f, 1.2f, 1.3f, 1.2f, 1.2f, 1.2f,
        1.3f, 1.3f, 1.3f, 1.3f, 1.3f, 1.4f, 1.5f, 1.5f, 1.4f, 1.6f
    };



}
