/*
 * Turns a touch drag inside touchRect into a movement of this UI object and a pitch of wcamera,
 * while the game is running. Each frame, it takes the first touch inside the rect as purPosition.
 * It then compares that touch with the previous frame's position in p0 and p1, and moves the
 * joystick sprite to match. The static move flag tells whether a drag is in progress. It is
 * cleared when no touch is inside the rect, when the screen is released, or when reset is called.
 */
using UnityEngine;

public class DragCross : MonoBehaviour 
{	
	
	public Vector2 purPosition;

	public Rect  touchRect; // 触摸范围矩形
	
	 public UISprite  yaogan; // 摇杆
	
	public static Touch touch; // 触摸对象
	
	public static bool move=false; // 是否开始触摸
	
	public float p0,p1;
	public Camera wcamera;
	public float p2,p3;
	int touchesInRect;
	
	void Start()
	{
		// Only width and height are set here, to half the screen. The rect's x and y keep their
		// inspector values.
		touchRect.width=Screen.width/2; // 左侧屏幕范围
		touchRect.height=Screen.height/2; // 左侧屏幕范围
		transform.localPosition=Vector3.zero;
		purPosition=new Vector2(touchRect.width/2,touchRect.height/2);
		
	}
	
	void Update ()  // 没有帧频控制，直接写Update即可
	{
		if(GameManager.State != GameState.Run)
			return;
		
		if(Input.touches.Length > 0 )
		{
			
			 touchesInRect = 0;
			
			for(int j=0; j<Input.touches.Length; ++j)
			{
				// Only the first touch inside the rect is used. The counter together with break
				// means any later touches are ignored.
				if( touchesInRect== 0 && touchRect.Contains(Input.touches[j].position))
				{	
					purPosition = Input.touches[j].position;
					touchesInRect++;
					break;
				}
			}
			if( touchesInRect == 0)
			{
				move = false;
				return;
			}
			
			// On the first frame of a drag, the anchors are set to the touch itself, so that
			// frame's delta is zero and nothing jumps.
			if(!move)
			{
				p2 = p0 = purPosition.x;
				p3 = p1 = purPosition.y;
				
				move = true;
			}
			
				// If the finger has not moved since last frame, nothing is updated.
				if(Mathf.Abs( purPosition.x - p0  )>0f  || Mathf.Abs(purPosition.y - p1) >0f)
				{
					 float lx = transform.localPosition.x;
					float ly = transform.localPosition.y;
					
					if(Mathf.Abs( purPosition.x - p0 )>0f)
					{
						
					
					// Larger per-frame deltas get a higher gain, with thresholds scaled to an
					// 800-pixel-wide screen. For example, at width 1600, a delta of up to 4 px
					// uses gain 1, up to 8 px uses 1.2, and anything larger uses 1.5. The result
					// is clamped to plus or minus half the screen width, computed with integer
					// division.
					if(Mathf.Abs( purPosition.x - p0 ) <= 2f*(Screen.width/800f))
					{
						 lx = Mathf.Clamp(  transform.localPosition.x + 1f *(purPosition.x - p0) ,(0-Screen.width/2),(Screen.width/2)); //限定			
					}
					else if(Mathf.Abs( purPosition.x - p0 ) <= 4f*(Screen.width/800f))
					{
						 lx = Mathf.Clamp(  transform.localPosition.x + 1.2f *(purPosition.x - p0) ,(0-Screen.width/2),(Screen.width/2)); //限定			
					}
					else
					{
						 lx = Mathf.Clamp(  transform.localPosition.x + 1.5f *(purPosition.x - p0) ,(0-Screen.width/2),(Screen.width/2)); //限定
					}
					}
					
					if(Mathf.Abs(purPosition.y - p1) >0f)
					{
						// Vertical drag also tilts the camera at 3 degrees per second for each
						// pixel of delta, independent of the clamped position below.
						float su = 3f*(purPosition.y - p1);
						wcamera.transform.Rotate(Vector3.left * su * Time.deltaTime);
					
					if(Mathf.Abs( purPosition.y - p1 ) <= 2f*(Screen.height/480f))
					{
						 ly = Mathf.Clamp(  transform.localPosition.y + 1f *(purPosition.y - p1) ,(0-Screen.height/2),(Screen.height/2));					
					}
					else if(Mathf.Abs( purPosition.y - p1 ) <= 4f*(Screen.height/480f))
					{
						 ly = Mathf.Clamp(  transform.localPosition.y + 1.2f *(purPosition.y - p1) ,(0-Screen.height/2),(Screen.height/2));						
					}
					else
					{
						 ly = Mathf.Clamp(  transform.localPosition.y + 1.5f *(purPosition.y - p1) ,(0-Screen.height/2),(Screen.height/2));	
					}
					}
					
					transform.localPosition = new Vector2(  lx , ly);
					
					// Maps the touch into an 800x480 layout. For example, at width 1600, a touch
					// at x=400 (a quarter of the width) gives yx=-200, which is the same rest
					// position used when nothing is touched.
					float yx = (-200f + 800f*(purPosition.x - Screen.width/4) /Screen.width);
					float yy = (-120f + 480f*(purPosition.y - Screen.height/4) /Screen.height);
					yaogan.transform.localPosition = new Vector3(yx,yy,0);
					
	 				// Stored so the next frame's delta is measured from this touch.
	 				p0 = purPosition.x;
					p1 = purPosition.y;
				}
				else
				{
					return;
				}
		}
		else
		{
			// With no touches at all, the joystick sprite returns to its rest position and the
			// drag ends.
			yaogan.transform.localPosition = new Vector3(-200f,-120f,0);
			move = false;
			return;
		}
		
	}
	

	void reset(){
		move = false;
	}
	
	void OnGUI(){
		
	}
}
