/*
 * Holds the game's run state and one shared instance in static fields, tells the physics engine
 * which layer pairs ignore each other, picks and loops a background track by scene, plays one-shot
 * effects and awards achievements. Start must run before Update, since Update uses the listener
 * and audio source that Start fetches. Every tenth frame Update applies the mute flag to the
 * player's AudioListener and, when unmuted, picks a track from SceneManager.self.currentScene.
 * GameOver records the state and shows the end screen after a delay through Invoke.
 * CheckAchievement compares playerstate counters with thresholds and reports each newly met one to
 * PlayerPrefs, the UI and SceneManager.finishAchiev.
 */
using UnityEngine;
 
/// <summary>
/// Int codes stored in GameManager.State: 0 Run, 1 Pause, 2 GameOver, 3 Success. They are static
/// fields, not an enum, so State can hold any int.
/// </summary>
public class GameState {
	public static int Run = 0;
	public static int Pause = 1;
	public static int GameOver = 2;
	public static int Success = 3 ;
}
 
public class GameManager : MonoBehaviour {
	
	/// <summary>
	/// Awake sets this only while it is null, but Start assigns it again in every case, so the last
	/// GameManager to start is the one other scripts reach.
	/// </summary>
	public  static GameManager self = null;
	public  static int State;	//游戏状态
	public AudioClip backMusic1;//游戏背景音乐1  阴暗的
	public AudioClip backMusic2;//游戏背景音乐2  紧张的
	public AudioClip backMusic3;//游戏背景音乐3 很残酷的
	public AudioClip bigDoorOpen;//欢快大门开音频
	public AudioClip smallDoorOpen;//平常门开音频
	public AudioClip doorShake;//大门震动音频
	public AudioClip windowBroken;//玻璃破碎音频
	public AudioSource backMC;		//背景音乐播放器	
	public float gameVolume = 1;	//背景音乐声音大小
	private string[] achievementName =new string[30];//可以设置成员数
	public int[] achievementReward;//成就给予金币数
	public string[] achievementInfo;//成就信息
	public GameObject player;//角色
	AudioListener gameListener;	//游戏音乐的接收者（玩家身上）

	public  static bool isMute = false;//游戏时是否静音
	public  static bool playerdead = false;//角色状态是否死亡

		
	void Awake() {
		if (self == null) {
			self = this;
		}
		
		// Each pair stops collisions between the two layers across the whole physics system, in
		// both directions, so (9, 11) also covers 11 against 9. Doing this in Awake applies it
		// before the first physics step.
		Physics.IgnoreLayerCollision (9, 9);
		Physics.IgnoreLayerCollision (9, 11);
		Physics.IgnoreLayerCollision (9, 15);
		Physics.IgnoreLayerCollision (11, 11);
		Physics.IgnoreLayerCollision (11, 13);
		Physics.IgnoreLayerCollision (9, 13);
        Physics.IgnoreLayerCollision (13, 13);
        Physics.IgnoreLayerCollision (14, 13);
        Physics.IgnoreLayerCollision (14, 11);
        Physics.IgnoreLayerCollision(15, 11);
        Physics.IgnoreLayerCollision(13, 11);
        Physics.IgnoreLayerCollision (9, 14);
        Physics.IgnoreLayerCollision(15, 13);
    }

	void Start () {
		State = GameState.Run;
		self = this;
		playerdead = false;
        // The player must be assigned and carry an AudioListener; otherwise gameListener stays
        // null and the first check in Update throws.
        gameListener = player.GetComponent<AudioListener>();
        // Replaces any AudioSource set in the inspector with the one on this object, which then
        // plays both music and effects.
        backMC = gameObject.GetComponent<AudioSource>();
    }
	void Update(){
		// The checks run on frames 10, 20, 30 and so on, not every frame.
		if(Time.frameCount % 10 == 0){
            if (isMute)
            {
                // The listener is switched only when its state differs, so StopBackMusic runs once
                // per mute, not on every check.
                if (gameListener.enabled)
                {
                    gameListener.enabled = false;
                    StopBackMusic();
                }
            }
            else
            {
                if (!gameListener.enabled)
                {
                    gameListener.enabled = true;
                    backMC.clip = null;	//让当前关卡的音乐重新播放
                }
                // Scene 1 gets track 1, scenes above 15 get track 3, and all others, such as 0 or
                // 2 to 15, get track 2; for example scene 16 plays track 3 and scene 15 plays
                // track 2.
                if (SceneManager.self.currentScene==1)
                {
                    PlayBackMusic1();
                }
                else if (SceneManager.self.currentScene> 15)
                {
                    PlayBackMusic3();
                }
                else
                {
                    PlayBackMusic2();
                }
                }
            }
	
    }
	public void Pause() {	//玩家游戏暂停
		// A timeScale of 0 freezes scaled time, so physics steps and time-based movement halt
		// until Run sets it back to 1.
		Time.timeScale = 0;
		State = GameState.Pause;
	}
	
	public void Run() {	//玩家游戏继续
		Time.timeScale = 1;
		State = GameState.Run;
	}
	public void GameOver(float t) {	//游戏失败
		State = GameState.GameOver;
		playerdead = true;
		// The delay t is in scaled time, so a Pause before it runs out holds back the game-over
		// screen until Run.
		Invoke("ShowGameOver", t);
	}
	/// <summary>
	/// Called by name through Invoke, so renaming it stops the delayed call without a compile
	/// error. The coroutine on UIManager is also started by its string name.
	/// </summary>
	void ShowGameOver() {	//显示游戏结束界面
		UIManager.self .GameOver ();
		UIManager.self.StartCoroutine("DataCount");
	}
/*————————————————————背景音乐处理———————————————————*/
 public void PlayBackMusic1()	//播放背景音乐1	
    {
		// Each PlayBackMusic method is called every tenth frame, so this check keeps the track
		// from restarting each time. Unmuting clears the clip, so the stage's track starts again.
		if (backMC.clip != backMusic1) {
			backMC.loop = true;
			backMC.volume = gameVolume;	//音乐大小
			backMC.clip = backMusic1;	//设置音源播放的音频
			backMC.Play();	//播放音频
			}
		}
	public void PlayBackMusic2()	//播放背景音乐2
    {
		if (backMC.clip != backMusic2) {
			backMC.loop = true;	//循环播放
			backMC.volume = gameVolume;	//音乐大小
			backMC.clip = backMusic2;	//设置音源播放的音频
			backMC.Play();	//播放音频
			}
		}
	public void PlayBackMusic3()	//播放背景音乐3
    {
		if (backMC.clip != backMusic3) {
			backMC.loop = true;	//循环播放
			backMC.volume = gameVolume;	//音乐大小
			backMC.clip = backMusic3;	//设置音源播放的音频
			backMC.Play();	//播放音频
			}
		}
	public void PauseBackMusic()	//背景音乐暂停
    {
		// Pause keeps the playback position, so a later Play resumes; StopBackMusic rewinds
		// instead.
		if (backMC.isPlaying) {	//当声音正在播放
			backMC.Pause();
			}
		}
	public void StopBackMusic()	//背景音乐停止
    {
		if (backMC.isPlaying) {	//当声音正在播放
			backMC.Stop();
			}
		}
	/*————————————————————游戏其余音效处理———————————————————*/
public void PlaySmallDoorOpen()	//播放普通门打开的声音
    {
		// PlayOneShot layers the effect over the music without changing backMC.clip, so the track
		// choice in Update is unaffected.
		backMC.PlayOneShot (smallDoorOpen);
	}
	public void PlayBigDoorOpen()	//播放欢乐大门打开的声音
	{
		backMC.PlayOneShot (bigDoorOpen);
	}
	public void PlayDoorShake()	//播放大门震动的声音
	{
		backMC.PlayOneShot (doorShake);
	}
	public void PlayWinBroken()	//播放玻璃破碎的声音
	{
		backMC.PlayOneShot (windowBroken);
	}
	
	//设置游戏状态
	public void SetState(int state) {
		// Stores the value as given, with no check against the GameState codes.
		State = state;
	}

    public void CheckAchievement()
    {
        //我是菜鸟
        if (PlayerPrefs.GetInt("Achievement1", 0) == 0 && playerstate.killedzombie >= 1)
        {
            PlayerPrefs.SetInt("Achievement1", 1);
            AddAchievementId(1);
        }
        //杀敌专家
        if (PlayerPrefs.GetInt("Achievement2", 0) == 0 && playerstate.comboheadshot >= 2)
        {
            PlayerPrefs.SetInt("Achievement2", 1);
            AddAchievementId(2);
        }
        //病人
        if (PlayerPrefs.GetInt("Achievement3", 0) == 0 && playerstate.killedPatient >= 5)
        {
            PlayerPrefs.SetInt("Achievement3", 1);
            AddAchievementId(3);
        }
        if (PlayerPrefs.GetInt("Achievement4", 0) == 0 && playerstate.killedFat >= 5)
        {
            PlayerPrefs.SetInt("Achievement4", 1);
            AddAchievementId(4);
        }
        if (PlayerPrefs.GetInt("Achievement5", 0) == 0 && playerstate.killedNurse >= 5)
        {
            PlayerPrefs.SetInt("Achievement5", 1);
            AddAchievementId(5);
        }
        //一个字：准
        if (PlayerPrefs.GetInt("Achievement6", 0) == 0 && playerstate.comboheadshot >= 3)
        {
            PlayerPrefs.SetInt("Achievement6", 1);
            AddAchievementId(6);
        }
        //心理治疗师不在乎
        if (PlayerPrefs.GetInt("Achievement9", 0) == 0 && playerstate.killedDoctor >= 10)
        {
            PlayerPrefs.SetInt("Achievement9", 1);
            AddAchievementId(9);
        }
        //准星爱好者
        if (PlayerPrefs.GetInt("Achievement10", 0) == 0 && playerstate.comboheadshot >= 5)
        {
            PlayerPrefs.SetInt("Achievement10", 1);
            AddAchievementId(10);
        }
        //一点小礼物
        if (PlayerPrefs.GetInt("Achievement11", 0) == 0 && playerstate.bombkilled >= 5)
        {
            PlayerPrefs.SetInt("Achievement11", 1);
            AddAchievementId(11);
        }
        //拾荒者
        if (PlayerPrefs.GetInt("Achievement13", 0) == 0 && playerstate.getbomb >= 10)
        {
            PlayerPrefs.SetInt("Achievement13", 1);
            AddAchievementId(13);
        }
        //药剂师be like
        if (PlayerPrefs.GetInt("Achievement14", 0) == 0 && playerstate.getpyxides >= 5)
        {
            PlayerPrefs.SetInt("Achievement14", 1);
            AddAchievementId(14);
        }
        //甜-狙
        if (PlayerPrefs.GetInt("Achievement16", 0) == 0 && playerstate.headshot >= 10)
        {
            PlayerPrefs.SetInt("Achievement16", 1);
            AddAchievementId(16);
        }
        //赛-狙
        if (PlayerPrefs.GetInt("Achievement17", 0) == 0 && playerstate.comboheadshot >= 10)
        {
            PlayerPrefs.SetInt("Achievement17", 1);
            AddAchievementId(17);
        }
        if (PlayerPrefs.GetInt("Achievement18", 0) == 0 && playerstate.killedFat >= 20)
        {
            PlayerPrefs.SetInt("Achievement18", 1);
            AddAchievementId(18);
        }
        if (PlayerPrefs.GetInt("Achievement19", 0) == 0 && playerstate.killedNurse >= 20)
        {
            PlayerPrefs.SetInt("Achievement19", 1);
            AddAchievementId(19);
        }
        if (PlayerPrefs.GetInt("Achievement22", 0) == 0 && playerstate.killedzombie >= 30)
        {
            PlayerPrefs.SetInt("Achievement22", 1);
            AddAchievementId(22);
        }
        if (PlayerPrefs.GetInt("Achievement25", 0) == 0 && playerstate.killedzombie >= 50)
        {
            PlayerPrefs.SetInt("Achievement25", 1);
            AddAchievementId(25);
        }
        if (PlayerPrefs.GetInt("Achievement27", 0) == 0 && playerstate.bombkilled >= 20)
        {
            PlayerPrefs.SetInt("Achievement27", 1);
            AddAchievementId(27);
        }
        if (PlayerPrefs.GetInt("Achievement28", 0) == 0 && playerstate.killedTotal >= 200)
        {
            PlayerPrefs.SetInt("Achievement28", 1);
            AddAchievementId(28);
        }
        if (PlayerPrefs.GetInt("Achievement29", 0) == 0 && playerstate.killedTotal >= 400)
        {
            PlayerPrefs.SetInt("Achievement29", 1);
            AddAchievementId(29);
        }
    }
    private void AddAchievementId(int id)
    {
        // Logs id+1, not the id passed to the UI and list below.
        Debug.Log(id+1);
        // Shows the unlock on screen, then records the id in the shared SceneManager.finishAchiev
        // list.
        UIManager.self.ShowAchievementUI(id);
        SceneManager.finishAchiev.Add(id);
    }
}
