/*
 * Watches the shared player health. When health first reaches zero, it removes camerarotatez,
 * plays Die once, sets the global dead flag and ends the game. Separately, while isshakeCamera is
 * set, it jitters the main camera viewport for half a second and then resets itself.
 */
using UnityEngine;

public class DeathEffects : MonoBehaviour {
	
	/// 死亡特效 
	/// 震屏
	
	float shakeTime;
	
	float frameTime;
	float fps = 20f;
	
	float shakeDelta = 0.005f;
	public static bool isshakeCamera = false;
	

	void Start () {
		shakeTime = 0.5f;
		fps = 60f;
		frameTime = 0.005f;
		shakeDelta = 0.001f;
	}
	
	void Update () {
		if(playerstate.health == 0 && !GameManager.playerdead){
			Destroy(GetComponent<camerarotatez>());
			animation.wrapMode = WrapMode.Once;
			animation.Play("Die");
			GameManager.playerdead = true;
			dead();
		}
		
		if(isshakeCamera && shakeTime > 0f){
			shakeTime -= Time.deltaTime;	
			if(shakeTime <= 0f){
				Camera.main.rect = new Rect(0f,0f,1f,1f);
				isshakeCamera = false;
				shakeTime = 0.5f;
				fps = 60f;
				frameTime = 0.005f;
				shakeDelta = 0.001f;
			}else{
				frameTime += Time.deltaTime;
				if(frameTime > 1.0f/fps){
					frameTime = 0;
					// The offset is shakeDelta*10 times a value in [-1,1]. With shakeDelta 0.001,
					// the viewport moves by at most 0.01 of the screen, at most about 60 times a
					// second.
					Camera.main.rect = new Rect( shakeDelta* (10f *Random.Range(-1f,1f)),  shakeDelta * (10f *Random.Range(-1f,1f)),1f,1f);
				}
			}
		}
		
		

	}
	
	void reset(){
		transform.localRotation = new Quaternion(0,0,0,1);
		transform.localPosition = new Vector3(0,0,0);
		
		gameObject.AddComponent<camerarotatez>();
	}
	
	void shake(){
		isshakeCamera = true;
	}
	

	void dead(){
		// The delay passed to GameOver is the Die clip length, so game over is timed to follow the
		// animation.
		GameManager.self.GameOver(animation["Die"].length);
	}
	
	
}
