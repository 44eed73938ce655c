/// <summary>
/// Static settings read by HandDrag and SteerButtonInput: the alpha and scale ranges they animate
/// between, a brake threshold, the control mode and the pedal side.
/// </summary>
public class PlayerControlConfig
{
	public static float NotActivatedAlpha;//按钮没有激活状态下，透明度到达最低此值；

	public static float minAlpha = 0.6f; //最小透明度
	public static float maxAlpha = 1.0f; //最大透明度

	public static float minScale = 0.8f;//缩放最小比例
	public static float maxScale = 1f;//缩放最大比例


	public static float MinBrakeValue = 0.3f;//刹车阈值，只有刹车踏板变化超过这个值时才认定为控制刹车动作

	public static PlayerControlMode playerControlMode;//操控模式
	public static PlayerControlDirection playerControlDirection;//手动模式或半自动模式下，踏板的放置方向

}
