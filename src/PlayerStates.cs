/// <summary>
/// The player's pose: SceneManager sets it, PlayerControl acts on it.
/// </summary>
public enum PlayerState
{
	Walk,		//走向关卡点
	Run,		//跑
	Squat,		//蹲下
	Stop		//站着不动
}
