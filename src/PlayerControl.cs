/*
 * Moves the player each frame, based on the shared playerstate.mPlayerState, while the game is
 * running and the player is alive. Walk and Run steer the CharacterController on the horizontal
 * plane toward SceneManager.playpositin, and ease the rotation toward SceneManager.playrotation.
 * The animations used belong to wCamera, not to this object. lastState remembers the previous
 * mode, so squat and stop animations are started only once, and leaving a squat plays the squat
 * backwards.
 */
using UnityEngine;

public class PlayerControl: MonoBehaviour 
{
	public CharacterController pController;
	private  Animation playerAnim ;	
	public float rotateSpeed = 1f;
   
	public Vector3 relativePos;//设置移动的距离
	private Quaternion targetRotation;//目标角度
    public  GameObject wCamera;
	
	public float WalkStep;
	public float RunStep;
	
	
	private Vector3 moveStep;
	private PlayerState lastState;
	void Start()
 	{
 		pController = GetComponent<CharacterController>();
 		playerAnim = wCamera.GetComponent<Animation>();
		
	}
	
	void Update (){ 
		
		if(GameManager.State != GameState.Run || GameManager.playerdead)
			return;
		
		switch (playerstate.mPlayerState)
		{
			case PlayerState.Walk:
				PlayerWalk();
				break;
			case PlayerState.Run:
				PlayerRun();
				break;
			case PlayerState.Squat:
				PlayerSquat();
				break;
			case PlayerState.Stop:
				PlayerStop();
				break;
		}
		
	}
	
	void PlayerWalk()
	{
		// When coming out of a squat, the Squat clip is played backwards from just before its end,
		// so the character rises before walking.
		if(lastState == PlayerState.Squat)
		{
			playerAnim["Squat"].time = playerAnim["Squat"].length - 0.0000001f;
			playerAnim["Squat"].wrapMode = WrapMode.Once;
			playerAnim["Squat"].speed = -1f;
			playerAnim.Play("Squat");
			lastState = PlayerState.Walk;
		}else{
			
		lastState = PlayerState.Walk;
		
		// Walking waits while that reverse clip is still above 0.1 seconds, which means it is not
		// quite back at the start.
		if(playerAnim.IsPlaying("Squat") && playerAnim["Squat"].time >= 0.1f){
			return;
		}
		
		relativePos = SceneManager.playpositin -  transform.position;
		// The height difference is removed so that movement stays horizontal. The normalized
		// direction makes the speed WalkStep per second, whatever the distance.
		relativePos.y = 0;
		gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation,SceneManager.playrotation, rotateSpeed * Time.deltaTime);
		
		moveStep = relativePos.normalized * WalkStep;
		
		pController.Move(moveStep * Time.deltaTime);
			
		// The walk clip speed is the step divided by 3, limited to 1.5. For example, a WalkStep of
		// 3 plays at normal speed, and 6 or more plays at 1.5.
		playerAnim["Walk"].speed = Mathf.Clamp((WalkStep/3f),0f,1.5f);
		
		playerAnim.CrossFade("Walk");
		}
	}
	/// <summary>
	/// lastState is not changed here, so it keeps the value from the previous walk, squat or stop.
	/// </summary>
	void PlayerRun()
	{
		
		relativePos = SceneManager.playpositin -  transform.position;
		relativePos.y = 0;
		gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation,SceneManager.playrotation, rotateSpeed * Time.deltaTime);

		moveStep = relativePos.normalized * RunStep;

		pController.Move(moveStep * Time.deltaTime);
		
		playerAnim["Walk"].speed = Mathf.Clamp((RunStep/3),0f,1.5f);
		
		playerAnim.CrossFade("Walk");
	}
	void PlayerSquat()
	{
		// The squat clip starts only on entering this state. Later frames leave it to finish once.
		if(lastState == PlayerState.Squat)
			return;
		playerAnim["Squat"].wrapMode = WrapMode.Once;
		playerAnim["Squat"].speed = 1f;
		playerAnim.Play("Squat");
		lastState = PlayerState.Squat;
		
		
	}
	void PlayerStop()
	{
		// Animations are stopped only on entering Stop, not on every frame.
		if(lastState == PlayerState.Stop)
			return;
			
		playerAnim.Stop();
		
		lastState = PlayerState.Stop;
	}
}
