/*
 * Holds the player's match data in static fields shared with other scripts, refreshes its UI, and
 * maps keyboard and mouse input on non-Android platforms. Start loads lifetime kill counts from
 * PlayerPrefs, resets per-match stats, then broadcasts changegun to shouqiang; each Add method
 * bumps one kill count and saves it.
 */
using UnityEngine;

public class playerstate : MonoBehaviour
{
	public static PlayerState mPlayerState;		//游戏状态
	static public playerstate self;
	void Awake(){
		self = this;
		mPlayerState = PlayerState.Stop;
	}
	public static int health = 100;		//玩家生命值
	public UISlider healthbar;	//血量UI
	public UILabel healthtext;		//血量UI
	
	/// <summary>
	/// Static fields outlive this component and carry over between scene loads, and their
	/// initializers run only once per run of the program.
	/// </summary>
	public static int ammoleft = 30;		//还有多少子弹
	public static int ammo = 30;			//一个弹夹多少子弹
	public UILabel zidanshu;
	public UILabel ammotext;		//当前弹药数量UI
	
	public static int combos = 0;	//每场比赛最高的连击数
	
	public static int bombleft = 3;		//现在有几颗炸弹
	public UILabel bombshu;			//炸弹UI
	
	
	public static int jinqian;
	public UILabel jinqianshu;
	public static int fenshu;
	public Transform Count;
	public Transform Combo;
	
	public static int killedzombie = 0;
	public UILabel killed;
	
	public UILabel jinqianP;
	public UILabel jinqianG;
	
	public static int headshot = 0;
	public static int comboheadshot = 0;			//爆头
	public static float lastHeadshotTime = 0f;
	
	public static int killedPatient = 0;	//patient
	public static int killedFat = 0;			//fat
	public static int killedNurse = 0;		//nurse
	public static int killedDoctor = 0;			//doctor
	
	public static int bombkilled = 0;
	public static int getbomb = 0;
	public static int getpyxides = 0;
	public static int killedTotal = 0;
	
	private bool mousetouch = false;				//pc模式
	
	public GameObject firecross;
	public GameObject player;
	
	public GameObject mainCam;
	public GameObject shouqiang;

	/// <summary>
	/// Resets only these per-match counters; ammoleft, bombleft and jinqian keep their values.
	/// </summary>
	public void DataReset(){
		comboheadshot = 0;
		killedzombie = 0;	//每场游戏杀死的僵尸
		headshot = 0;		//每场杀死的爆头
		health = 100;	//血量
		getbomb = 0;	//拾取炸弹数量
		getpyxides = 0;	//拾取金字数量
	}
	void Start ()
	{
		killedTotal = PlayerPrefs.GetInt ("KilledTotal", 0);
		killedNurse = PlayerPrefs.GetInt ("killedNurse", 0);
		killedPatient = PlayerPrefs.GetInt ("killedPatient", 0);
		killedDoctor = PlayerPrefs.GetInt ("killedDoctor", 0);
		killedFat = PlayerPrefs.GetInt ("killedFat", 0);
		DataReset ();	//新的一场比赛
		shouqiang.BroadcastMessage ("changegun", SendMessageOptions.DontRequireReceiver);	//拿起手中的枪
		
		if (Application.platform != RuntimePlatform.Android)
		{			//如果运行平台不是Android，启用键盘鼠标控制
			mousetouch = true;
		}
		
	}	//Start
	
	void Update ()
	{
		// A full garbage collection runs every 50th frame and the labels refresh every 5th; for
		// example, health 35 fills the bar to 0.35.
		if (Time.frameCount % 50 == 0)
		{
			System.GC.Collect ();
		}
		
		if (Time.frameCount % 5 == 0)
		{
			bombshu.text = "" + bombleft;
			jinqianshu.text = "" + jinqian;
			killed.text = "" + killedzombie;
			healthbar.value = health / 100f;
		}
		
		if (mousetouch)
		{//pc模式
			
			if (Input.GetKey (KeyCode.Escape))
			{
				Application.Quit ();
			}
			
			// Held keys turn the main camera 10 degrees per second, W and S about its x axis and A
			// and D about y.
			if (Input.GetKey (KeyCode.W))
			{
				mainCam.transform.Rotate (-Vector3.right * Time.deltaTime * 10);
			}
			
			if (Input.GetKey (KeyCode.S))
			{
				mainCam.transform.Rotate (Vector3.right * Time.deltaTime * 10);
			}
			
			if (Input.GetKey (KeyCode.A))
			{
				mainCam.transform.Rotate (-Vector3.up * Time.deltaTime * 10);
			}
			if (Input.GetKey (KeyCode.D))
			{
				mainCam.transform.Rotate (Vector3.up * Time.deltaTime * 10);
			}

			
			// GetKey is true on every frame that Space is held, so fire is broadcast each of those
			// frames.
			if (Input.GetKey (KeyCode.Space))
			{
				shouqiang.BroadcastMessage ("fire", SendMessageOptions.DontRequireReceiver);
			}
			if (Input.GetMouseButton (0))	//鼠标连击
			{
				// The crosshair follows the mouse as an offset from the screen centre, clamped to
				// half the screen; at 800 by 600, a mouse at (700, 100) gives (300, -200).
				firecross.transform.localPosition = new Vector2 (Mathf.Clamp (Input.mousePosition.x - Screen.width / 2, 0 - Screen.width / 2, Screen.width / 2), Mathf.Clamp (Input.mousePosition.y - Screen.height / 2, 0 - Screen.height / 2, Screen.height / 2));
			}
		}
		
	}	//Update
	
	public void AddNurse(){
		killedNurse ++;
		// Each kill is written to PlayerPrefs at once, so Start reads it back on the next run.
		PlayerPrefs.SetInt ("killedNurse", killedNurse);
	}
	public void AddPaient(){
		killedPatient ++;
		PlayerPrefs.SetInt ("killedPatient", killedPatient);
	}
	public void AddDoctor(){
		killedDoctor ++;
		PlayerPrefs.SetInt ("killedDoctor", killedDoctor);
	}
	public void AddFat(){
		killedFat ++;
		PlayerPrefs.SetInt ("killedFat", killedFat);
	}
}
