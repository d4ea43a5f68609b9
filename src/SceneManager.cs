using UnityEngine;
using System.Collections;

/// <summary>
/// Leads the player from stage point to stage point: once no zombie is left, the player walks to
/// the next point, and stops there, or crouches at a crouching point.
/// </summary>
public class SceneManager : MonoBehaviour
{
	public static SceneManager self;
	public int currentScene = 0;		//当前关卡
	public Transform[] stagePoints;		//关卡点
	public bool[] squatPoints;			//在这个关卡点蹲下
	public float arriveDistance = 0.1f;	//到达关卡点的距离
	
	public static ArrayList zombieList = new ArrayList();	//活着的僵尸
	public static ArrayList finishAchiev = new ArrayList();	//本场完成的成就
	public static Vector3 playpositin;		//角色要走到的位置
	public static Quaternion playrotation;	//角色要转到的朝向
	
	void Awake(){
		self = this;
		// A match starts with both lists empty.
		zombieList.Clear();
		finishAchiev.Clear();
	}
	
	void Update(){
		if(GameManager.State != GameState.Run)
			return;
		
		if(playerstate.mPlayerState == PlayerState.Walk || playerstate.mPlayerState == PlayerState.Run)
		{
			Vector3 d = playpositin - GameManager.self.player.transform.position;
			d.y = 0;
			if(d.magnitude <= arriveDistance)	//到达关卡点
			{
				playerstate.mPlayerState = squatPoints[currentScene - 1] ? PlayerState.Squat : PlayerState.Stop;
			}
		}
		else if(zombieList.Count == 0 && currentScene < stagePoints.Length)	//僵尸都死了，走向下一个关卡点
		{
			playpositin = stagePoints[currentScene].position;
			playrotation = stagePoints[currentScene].rotation;
			currentScene++;
			playerstate.mPlayerState = PlayerState.Walk;
		}
	}
}
