using UnityEngine;
using System.Collections;

/// <summary>
/// The in-game panels: game over with the match's counts, the miss mark and the achievement notice.
/// </summary>
public class UIManager : MonoBehaviour
{
	public static UIManager self;
	public GameObject gameOverPanel;	//游戏结束界面
	public UILabel killedText;			//杀死的僵尸数
	public UILabel headshotText;		//爆头数
	public UILabel jinqianText;			//金钱
	public GameObject miss;				//miss提示
	public float missTime = 0.5f;
	public UILabel achievementText;		//成就提示
	public float achievementTime = 2f;
	private float missEnd = 0f;
	private float achievementEnd = 0f;
	
	void Awake(){
		self = this;
	}
	
	void Update(){
		if(miss.activeSelf && Time.time >= missEnd)
			miss.SetActive(false);
		if(achievementText.gameObject.activeSelf && Time.time >= achievementEnd)
			achievementText.gameObject.SetActive(false);
	}
	
	public void GameOver(){	//显示游戏结束界面
		gameOverPanel.SetActive(true);
	}
	
	/// <summary>
	/// Counts the match's results up on the panel over 30 frames, then checks the achievements.
	/// </summary>
	IEnumerator DataCount(){
		for(int i = 1; i <= 30; i++)
		{
			killedText.text = "" + playerstate.killedzombie * i / 30;
			headshotText.text = "" + playerstate.headshot * i / 30;
			jinqianText.text = "" + playerstate.jinqian * i / 30;
			yield return null;
		}
		GameManager.self.CheckAchievement();
	}
	
	public void ShowMiss(){	//没打中
		missEnd = Time.time + missTime;
		miss.SetActive(true);
	}
	
	// A later achievement replaces the one shown; each pays its reward.
	public void ShowAchievementUI(int id){
		achievementText.text = GameManager.self.achievementInfo[id];
		playerstate.jinqian += GameManager.self.achievementReward[id];
		achievementEnd = Time.time + achievementTime;
		achievementText.gameObject.SetActive(true);
	}
}
