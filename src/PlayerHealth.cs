/*
 * Handles damage sent to the player. It lowers the shared health, plays a throttled random hit
 * sound, and marks the player dead at zero health. Each hit sets hitEffectTime, which OnGUI uses
 * as the alpha of a full-screen red texture and counts down once per frame. Direction stores where
 * the hit came from. LateUpdate then turns directionalTexture toward that source, relative to the
 * camera's forward direction, while its timer runs.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour {
	
	private float hitKickBack=0f; // x轴偏移量
	private float hitKickBackX=0f; // x轴偏移量
	private float kickMaxY=0f; // Y轴最大
	private float kickMaxX=0f; // X轴最大
	private float kickInt=0f;
	
	
	public Texture redWindow;
	public float redFlashTime;
	public float directionalFlashTime;
	public static float hitEffectTime = 0.0f;
	private float dirEffectTime = 0.0f;
	public float hitSoundInterval = 0.6f;
	public float hitSoundVolume = 1.0f;
	public AudioClip[] hitSounds;
	private float nextSoundTime = 0.0f;
	private GameObject mainCam;
	private bool dead = false;
	public AudioClip deathSound;
	public GameObject directionalTexture;
	private Material dirMat;
	private Transform hitPos;
	
	// Use this for initialization
	void Start () {
		
		hitEffectTime = 0f;
		
		mainCam = GameObject.FindWithTag("MainCamera");
		
	}
	
	// 主角受到伤害,做出反应！
	void ApplyDamage(object[] Arr) {
		// After death, further hits only clear the red flash.
		if(dead){
			hitEffectTime = 0f;
			return;
		}
		hitEffectTime = redFlashTime;
		
		// Arr[0] must be a boxed int, because the unboxing cast fails for any other type.
		int damage = (int) Arr[0];
		
		// Clamping to [0, current health] means health can only fall. A negative damage value
		// leaves it unchanged.
		playerstate.health = Mathf.Clamp(playerstate.health - damage, 0, playerstate.health);  
		
		// Hit sounds are spaced at least hitSoundInterval seconds apart, even if hits come faster.
		if(Time.time > nextSoundTime) {
			nextSoundTime = Time.time + hitSoundInterval;
			// Rounding gives 0 to Length, and 0 is raised to 1, so rand-1 is a valid index. For
			// example, with 3 clips, value 0.9 gives 2.7, then 3, then index 2.
			int rand = (int)Mathf.Round(Random.value * hitSounds.Length);
			
			if(rand == 0)
				rand = 1;
			
			if(!GameManager.isMute)
				audio.PlayOneShot(hitSounds[rand-1]);
		}
		
		if (playerstate.health <= 0) {
			if(!GameManager.isMute)
				audio.PlayOneShot(deathSound);
			Die();
		}
		
	}
	
	// 绘制受伤红光
	void OnGUI() {
		// OnGUI can run several times a frame, so the timers are decreased only on the Repaint
		// event.
		if(Event.current.type == EventType.Repaint){	//每帧只减一次
			hitEffectTime -= Time.deltaTime;
			dirEffectTime -= Time.deltaTime;
		}

		// The remaining flash time is used as alpha. With redFlashTime 1, the overlay starts
		// opaque and fades out over one second.
		GUI.color = new Color(1.0f,1.0f,1.0f,hitEffectTime);

		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),redWindow);
			
	}
	
	void LateUpdate() {
		if (dirEffectTime > 0.0f && hitPos) {
			
			// Vector3.Angle gives an unsigned angle, so the sign comes from which side of the
			// player the hit source lies on, using the local x coordinate.
			Vector3 hitDir = new Vector3(hitPos.position.x,0,hitPos.position.z) - new Vector3(transform.position.x,0,transform.position.z);
			Vector3 relDir = transform.InverseTransformPoint(hitPos.position);
			float rotate;

			if (relDir.x < 0.0) {
				rotate = -Vector3.Angle(mainCam.transform.forward,hitDir);
			} else if (relDir.x > 0.0) {
				rotate = Vector3.Angle(mainCam.transform.forward,hitDir);
			} else {
				rotate = 0.0f;
			}
			directionalTexture.transform.localEulerAngles = new Vector3(
				directionalTexture.transform.localEulerAngles.x,
				rotate,
				directionalTexture.transform.localEulerAngles.z
			);
		}
	}

	/// <summary>
	/// Records the hit source and restarts the directional indicator timer that LateUpdate reads.
	/// </summary>
	void Direction(Transform h) {
		hitPos = h;
		dirEffectTime = directionalFlashTime;
	}
	
	void Die() {
		dead = true;
	}
}
