/*
 * Runs one weapon: it reads per-level stats from PlayerPrefs, raycasts shots from the weapon
 * camera, sends the results to the objects hit as messages, and shows the magazine as one sprite
 * per round. changegun must run first, since it loads the stats, copies ammo counts into
 * playerstate's statics and allocates bulletui. fire handles single and spray shots, Update
 * handles held automatic fire, and reload refills the magazine; all three share canfire and keep
 * ammoleft in step with playerstate.ammoleft.
 */
using UnityEngine;
using System.Collections;

public class gunfire : MonoBehaviour
{
	
	public int gunId;
	public string gunAnimname = "Fire";
	public bool canfire = true;
	private bool canbomb = true;
	public AudioClip gfiresound;
	public AudioClip reloadsound;
	public AudioClip buttonclick;
	public AudioClip bombSound;
	private Animation gunAnim;
	public GameObject firecross;
	public float firedelay = 0.3f;
	
	/// <summary>
	/// The stat tables are indexed [gunId, level - 1], with six gun rows and five upgrade-level
	/// columns.
	/// </summary>
	public int[,] gunDamage = new int[,] {
		{60,70,80,90,100},
		{20,23,26,29,31},
		{70,80,90,100,110},
		{70,80,90,100,110},
		{20,23,26,29,31},
		{80,90,100,110,120}
	};
	public float[,] gunFDelay = new float[,] {
		{0.8f,0.7f,0.6f,0.6f,0.6f},
		{1.2f,1.1f,1.0f,0.9f,0.8f},
		{0.7f,0.6f,0.5f,0.4f,0.3f},
		{0.2f,0.15f,0.1f,0.1f,0.1f},
		{0.8f,0.7f,0.6f,0.5f,0.4f},
		{0.2f,0.15f,0.1f,0.08f,0.08f}
	};
	public float[,] gunRTime = new float[,] {
		{1.8f,1.7f,1.6f,1.5f,1.4f},
		{2.2f,2.1f,2.0f,1.9f,1.8f},
		{1.5f,1.4f,1.3f,1.2f,1.1f},
		{1.5f,1.3f,1.1f,0.9f,0.7f},
		{2.0f,1.8f,1.6f,1.4f,1.2f},
		{3.0f,2.7f,2.4f,2.1f,1.8f}
	};
	public int[,] gunAmmo = new int[,] {
		{5,6,7,8,9},
		{4,5,6,7,8},
		{6,7,8,9,10},
		{30,40,50,60,70},
		{8,9,10,11,12},
		{80,80,80,80,80}
	};
	
	public UISprite smallcross;
	public UISprite reloadrotate;
	public UILabel nomoney;
	public UILabel ammotext;
	public GameObject onebullet;
	public GameObject danjia;
	public GameObject[] bulletui;
	
	public int damage;
	public float reloadtime;
	public int ammo;		//子弹数，
	private int ammoleft;
	
	public Camera weaponCam;		//这个非常重要，这个是第二个摄像机，所以你的所有模型都不要放在Layer8上
	public GameObject particle_concrete;	//水泥地面的火花
	public GameObject particle_wood;	//木头地面的火花
	public GameObject particle_blood;	//血液地面的火花
	public GameObject player;	//扔物品的时候需要将角色作为发射点  
	public GameObject cube;
	
	public Rigidbody projectile;
	public Transform launchPos;
	public int penetrateVal;
	/// <summary>
	/// A message payload reused by every shot and bomb; any slot that a call does not write keeps
	/// the previous call's value.
	/// </summary>
	private object[] Arr = new object[3];

	public int spraynum;
	public bool spraygun;	//是否是霰弹枪
	
	public bool autofire = false;	//连发
	public bool secondfire = false;	//进入二次射击
	
	public bool isloading = false;	
	
	private float autoFireTime = 0f;	//用于连发的射击间隔记时
	
	public bool first = true;	//是否是第一次拿起武器，第一次拿起武器初始化  
	
	public Vector2 fcross;
	
	float actualSpread = 3.5f;
	
	bool isComboShot = false;
	
	public UISprite spark;	//射击特效
	
	public GameObject bombParent;	//杀死炸弹
	public GameObject bombWhite;
	public GameObject mainCam;
	

	void Start ()
	{
		gunAnim = gameObject.GetComponentInChildren<Animation>();
		spark.gameObject.SetActiveRecursively(false);
		//获取武器数据
		getGunData();
	}

	void getGunData ()
	{
		// Levels are stored 1-based and default to 1. Example: gunId 2 at level 3 reads column 2,
		// giving firedelay 0.5, reloadtime 1.3, ammo 8 and damage 90. A gunId or level outside the
		// tables throws IndexOutOfRangeException.
		int gunLevel = PlayerPrefs.GetInt("gun" + this.gunId + "level", 1) - 1;
		this.firedelay = this.gunFDelay[this.gunId, gunLevel];	//开枪延迟
		this.reloadtime = this.gunRTime[this.gunId, gunLevel];
		this.ammo = this.gunAmmo[this.gunId, gunLevel];
		this.damage = this.gunDamage[this.gunId, gunLevel];
	}
	
	void Update ()
	{
		if(GameManager.State != GameState.Run)
			return;

		if(autofire && secondfire)
		{
			//时间间隔大于设置的间隔可射击
			if(Time.time - autoFireTime > firedelay)	
			{
				// isloading stays true until reload finishes, so an empty magazine starts only one
				// reload.
				if(playerstate.ammoleft == 0 && !isloading)
				{
					StartCoroutine("reload");
				}
				if(canfire)
				{
					// canfire is decided before this shot: with 2 rounds left it stays true; with
					// 1 it turns false, but that last round still fires, and at 0 the next tick
					// reloads.
					if(playerstate.ammoleft > 1)
						canfire = true;
					else
						canfire = false;
					gunAnim.Stop();
					// firecross is positioned relative to the screen centre, so adding half the
					// screen size gives pixel coordinates for ScreenPointToRay.
					fcross = new Vector2(firecross.transform.localPosition.x+Screen.width/2,firecross.transform.localPosition.y+Screen.height/2);
					// FireOneBullet sets isComboShot on a head, leg, or layer 11 or 14 hit;
					// otherwise a miss is shown.
					isComboShot = false;
					if (!GameManager.isMute)
						audio.PlayOneShot(gfiresound, 1.0f);
					FireOneBullet(fcross);
					sparkappear();
					playerstate.ammoleft--;
					ammoleft--;
					gunAnim.wrapMode = WrapMode.ClampForever;
					gunAnim[gunAnimname].speed = 2.5f;
					gunAnim.CrossFade("Fire");
					// After the decrement, ammoleft indexes the sprite of the round just spent;
					// for example, going from 8 to 7 destroys bulletui[7].
					Destroy(bulletui[ammoleft]);
					BroadcastMessage("MuzzleFlash1",SendMessageOptions.DontRequireReceiver);
					if(!isComboShot)
					{
						UIManager.self.ShowMiss();
					}
					autoFireTime = Time.time;
				}
			}
		}
	}	//  Update   
	
	void sparkhide(){
		spark.gameObject.SetActiveRecursively(false);
	}
	
	void sparkappear(){
		spark.gameObject.SetActiveRecursively(true);
		// Integer Random.Range excludes its maximum, so the flash turns by -50 to 49 degrees and
		// hides after 30% of firedelay, such as 0.15 s at 0.5.
		spark.transform.Rotate(new Vector3(0f,0f,Random.Range(-50,50)));
		Invoke("sparkhide",firedelay * 0.3f);
	}
	
	IEnumerator fire ()
	{
		
		if (GameManager.State == GameState.Run && !autofire)
		{
			if (spraygun)
			{	
				
				
				
				if (canfire)
				{				
					if (ammoleft > 0)		//还有子弹
					{
						// canfire stays false across the firedelay wait below, so repeated fire
						// calls cannot shoot again early.
						canfire = false;
						isComboShot = false;
						
						int i = 0;
						// One round is spent for spraynum rays, each offset randomly within about
						// 25 pixels sideways and 20 vertically from the crosshair.
						while (i<spraynum)
						{
							fcross = new Vector2 (firecross.transform.localPosition.x + Screen.width / 2 + Random.Range (-25, 25), firecross.transform.localPosition.y + Screen.height / 2 + Random.Range (-20, 20));
							
							FireOneBullet (fcross);
							i++;
						}
						if(!isComboShot)
						{
							UIManager.self.ShowMiss();
						}
						if (!GameManager.isMute)
						{
							audio.PlayOneShot (gfiresound, 1.0f);
						}		//播放射击声音
						playerstate.ammoleft--;
						ammoleft--;
						gunAnim.Stop ();
						gunAnim.wrapMode = WrapMode.Once;
						gunAnim.Play ("Fire");
						BroadcastMessage ("MuzzleFlash1", SendMessageOptions.DontRequireReceiver);
						Destroy (bulletui [ammoleft]);
						sparkappear();
						yield return (new WaitForSeconds (firedelay));		//等待一个开枪时间的尽头开枪时间是每个武器不同的
						
						if (playerstate.ammoleft > 0)
						{
							canfire = true;
						}
						if (playerstate.ammoleft == 0)
						{
							StartCoroutine ("reload");
						}
					} else
					{
						StartCoroutine ("reload");
					}
				}
				
			} else if (canfire)
			{
				if (ammoleft > 0)
				{
					canfire = false;
					isComboShot = false;
					playerstate.ammoleft--;
					ammoleft--;
					Destroy (bulletui [ammoleft]);
					fcross = new Vector2 (firecross.transform.localPosition.x + Screen.width / 2, firecross.transform.localPosition.y + Screen.height / 2);
				
					FireOneBullet (fcross);
					if(!isComboShot)
					{
						UIManager.self.ShowMiss();
					}
					if (!GameManager.isMute)
					{
						audio.PlayOneShot (gfiresound, 1.0f);
					}
					gunAnim.Stop ();
					gunAnim.wrapMode = WrapMode.Once;
					gunAnim.Play ("Fire");
					BroadcastMessage ("MuzzleFlash1", SendMessageOptions.DontRequireReceiver);
					
					sparkappear();
					yield return (new WaitForSeconds (firedelay));
					gunAnim.Stop ();
					if (playerstate.ammoleft > 0)
					{
						canfire = true;
					} else
					{
						StartCoroutine ("reload");
					}
				} else
				{
					StartCoroutine ("reload");
				}
			}

		}
	}
	
	
	IEnumerator bomb ()
	{		
		if (GameManager.State == GameState.Run && canbomb)
		{
			// canbomb gives a 0.5 s cooldown; with no bombs left, only a click sound plays.
			canbomb = false;
			if (playerstate.bombleft > 0)
			{
				FireBombNew ();
				
				if (!GameManager.isMute)
				{
					audio.PlayOneShot (bombSound);
				}
			} else
			if (!GameManager.isMute)
			{
				audio.clip = buttonclick;
				audio.Play ();
			}
			yield return new WaitForSeconds (0.5f);
			canbomb = true;
		}
	} 
	
	IEnumerator reload ()
	{
		if(GameManager.State == GameState.Run && playerstate.ammoleft<playerstate.ammo){
			canfire=false;
			isloading = true;
			// The reload clip's playback speed is set to reloadtime itself, so 1.3 plays it at 1.3
			// times normal speed.
			gunAnim ["Reload"].speed = reloadtime;
			gunAnim.CrossFade ("Reload");
			if (!GameManager.isMute){
				audio.clip = reloadsound;
				audio.Play ();
			}
			smallcross.gameObject.SetActiveRecursively(false);		//换下准星
			reloadrotate.gameObject.SetActiveRecursively(true);		//换上换弹动画
			
			deletebullet ();
			
			yield return new WaitForSeconds (reloadtime);
			
			reloadrotate.gameObject.SetActiveRecursively(false);		//换下换弹动画
			smallcross.gameObject.SetActiveRecursively(true);		//换上准星
			
			// Both counters are refilled only after the wait, and the sprites are then rebuilt
			// from the new ammoleft.
			playerstate.ammoleft = ammo;
			ammoleft = ammo;
			bullet ();
			isloading = false;
			canfire = true;
			StopCoroutine ("reload");
		}
	}
	
	void FireOneBullet (Vector2 fc)
	{

		bool certainHit = true;
		int totalpenetrateValue = penetrateVal;
		//--------------------LayerMask------------------
		int layerEnemy = 1024;
		int layerEnemy2 = 2048;
		int layerTransparentFX = 16384;
		int zombiesLayer = layerEnemy + layerEnemy2 + layerTransparentFX;
		//--------------------LayerMask------------------
		RaycastHit[] hit;

		Ray ray = weaponCam.ScreenPointToRay (fc);

		hit = Physics.RaycastAll (ray, 100.0f, zombiesLayer);
		
		// RaycastAll returns hits in no set order, so sorting by distance makes the penetration
		// budget apply from nearest to farthest.
		System.Array.Sort (hit, Comparison);
		
		if (hit.Length != 0)
		{
			
			for (int i=0; i<hit.Length; i++)
			{	
				BulletPenetration bp = hit [i].transform.GetComponent<BulletPenetration>();


				// Each hit pays its BulletPenetration value out of penetrateVal. A hit that lacks
				// the component or cannot be paid for is still processed, but later hits are
				// skipped. Example: with 5 and values 3 then 4, the first hit leaves 2, the second
				// stops the bullet yet is hit, and a third is ignored.
				if(certainHit){
					if(bp == null)
					{
						certainHit = false;
					}else if(totalpenetrateValue >= bp.penetrateValue){
						totalpenetrateValue -= bp.penetrateValue;
					}else{
						certainHit = false;
					}
					

					//爆头&&手臂&&腿
					if (hit [i].collider.tag == "head")	//如果击中的是僵尸头部
					{
						Vector3 headPos = hit [i].point;
						// isdead makes each head report HeadShotDead only once, and the break ends
						// the ray at any head or leg.
						if (!hit [i].collider.gameObject.GetComponent <headshot> ().isdead && hit [i].collider.gameObject.GetComponent <headshot> ().isActive == true)
						{
							hit [i].collider.gameObject.GetComponent <headshot> ().isdead = true;
							hit [i].collider.gameObject.SetActiveRecursively (false);
							hit [i].collider.SendMessageUpwards ("HeadShotDead", headPos, SendMessageOptions.DontRequireReceiver);
						}
						isComboShot = true;
						
						break;
					} else if (hit [i].collider.tag == "leg")	//如果击中的是僵尸腿部
					{
						Arr [0] = 10; Arr [1] = hit [i].point;
						hit [i].collider.SendMessageUpwards ("LegShot", Arr, SendMessageOptions.DontRequireReceiver);
						isComboShot = true;
						break;
						
					}

					
					
					//地面
					if (hit [i].collider.name == "Floor")
					{
						Instantiate (particle_concrete, hit [i].point, particle_concrete.transform.rotation);
						break;
					}	
					
					
					//打中的是普通目标如门之类的
					Arr [0] = damage;
					Arr [1] = true;
					Arr [2] = hit [i].point;
					hit [i].collider.SendMessageUpwards ("ApplyDamage", Arr, SendMessageOptions.DontRequireReceiver);	//对于门hit.collider实际上只是门框向上passing到门那里
					hit [i].collider.SendMessage ("Interact", SendMessageOptions.DontRequireReceiver);
					if (hit [i].collider.tag == "knife")
					{
						Vector3 oriVel =  new Vector3 (Random.Range (5, 10), Random.Range (-10, 10), Random.Range (-10, 10));
						hit [i].rigidbody.AddForceAtPosition (oriVel * 1000, hit [i].point);
					}
					
					if (hit [i].collider.gameObject.layer == 11 || hit [i].collider.gameObject.layer == 14)
					{
						isComboShot = true;
					}
				}
			}
		}
		
	}

	void FireBombNew ()
	{
		if (playerstate.bombleft > 0)
		{
			NGUITools.AddChild (bombParent, bombWhite);
			Invoke ("CamShake", 0.3f);

			// The bomb sends every non-null zombie in SceneManager.zombieList 110 damage, false
			// and no point.
			Arr [0] = 110;
			Arr [1] = false;
			Arr [2] = null;
			if (SceneManager.zombieList.Count > 0)
			{
				GameObject zom;
				int len = SceneManager.zombieList.Count;
				for (int i = 0; i < len; i++)
				{
					zom = (GameObject)SceneManager.zombieList [i];
					if (zom != null)
					{
						zom.SendMessage ("ApplyDamage", Arr, SendMessageOptions.DontRequireReceiver);
					}
					// The count is re-read after each message, so the loop bound follows any
					// change a receiver makes to the list.
					len = SceneManager.zombieList.Count;
				}
			}
			
			playerstate.bombleft--;
		}
	}
	
	void CamShake(){
		if(GameManager.State != GameState.Run)
			return;
		mainCam.SendMessage ("shake", SendMessageOptions.DontRequireReceiver);
	}
	

	
	void OnGUI(){
	}

	Vector3 SprayDirection ()
	{
		// x and y are each uniform in -actualSpread to actualSpread, with z set to 1; the result
		// is then turned from weapon camera space into world space.
		float x = (1.0f - 2.0f * Random.value) * actualSpread;
		float y = (1.0f - 2.0f * Random.value) * actualSpread;
		float z = 1.0f;
		
		return weaponCam.transform.TransformDirection (new Vector3 (x, y, z));
	}
	
	int Comparison (RaycastHit x, RaycastHit y)
	{		//使发射中看到的都被打中
		return x.distance.CompareTo (y.distance);
	}
	
	//连发设置
	void secondfireon ()
	{
		
		// secondfire together with autofire turns on the automatic fire in Update.
		secondfire = true;
	}
	
	void secondfireoff ()
	{
		
		secondfire = false;
	}
	
	//弹壳
	void bullet ()
	{
		for (int i = 0; i < ammoleft; i++)
		{
			bulletui [i] = NGUITools.AddChild (danjia, onebullet);
			// Sprites stack downward from y 50 in steps of the sprite height minus 3; with a
			// height of 20 they sit at 50, 33, 16 and so on.
			bulletui [i].transform.localPosition = new Vector3 (-17, 50 - (i * (onebullet.GetComponent<UISprite>().height - 3)), 0);
		}
	}
	
	void deletebullet ()
	{		//换弹是去掉子弹
		if (bulletui != null)
		{
			for (int i = 0; i < ammo; i++)
			{
				Destroy (bulletui [i]);
			}
		}
	}

	void changegun(){
		// Only the first call loads stats and fills the magazine; later calls keep the remaining
		// rounds and rebuild the sprites from them.
		if(first == true){	//第一次拿枪  
			getGunData();
			ammoleft = this.ammo;
		}
		playerstate.ammo = ammo;
		playerstate.ammoleft = ammoleft;
		deletebullet ();
		bulletui = new GameObject[ammo];
		first = false;
		bullet ();
		canfire = true;
		canbomb = true;
	}
	
}
