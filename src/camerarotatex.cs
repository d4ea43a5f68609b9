/*
 * Clamps a transform's local pitch about its x axis to between min and max degrees from the pitch
 * it had at Start, snapping it each LateUpdate to whichever limit rotation is angularly nearer.
 */
using UnityEngine;

public class camerarotatex : MonoBehaviour {
	
	public float min;	//设置最小值
	public float max;	//设置最大值
	
	private Transform thisTransform;
	private Quaternion minQuaternion;
	private Quaternion maxQuaternion;
	private float range;
	
	// Use this for initialization
	void Start () {
		thisTransform = transform;
		//记录角色当前朝向
		Quaternion curRot = Quaternion.AngleAxis(thisTransform.localRotation.eulerAngles.x, Vector3.right);
		minQuaternion = curRot * Quaternion.AngleAxis(min, Vector3.right);	//得到最小值对应的X轴旋转四元数  
		maxQuaternion = curRot * Quaternion.AngleAxis(max, Vector3.right);	//得到最大大值对应的X轴旋转四元数  
		//计算取值范围
		range = max - min;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		//获取Camera当前的朝向四元数
		Quaternion curRot =thisTransform.localRotation;
		//获得Camera的X轴朝向的四元数
		Quaternion curRotX = Quaternion.AngleAxis(curRot.eulerAngles.x, Vector3.right);	 
		//计算当前朝向四元数和最小值对应四元数的夹角
		float angleMin = Quaternion.Angle(curRotX, minQuaternion);
		//计算当前朝向四元数和最大值对应四元数的夹角
		float angleMax = Quaternion.Angle(curRotX, maxQuaternion);	  
		//如果任一夹角大于取值范围，则设置当前夹角为取值最接近的那个值，以达到限制的目的  
		if(angleMin > range || angleMax > range){
			Vector3 vec = curRot.eulerAngles;
			// Example: start pitch 10, min -20, max 20, so range is 40 and the limits sit at -10
			// and 30; at pitch 40 angleMin is 50 and angleMax is 10, so x becomes 30 and y and z
			// are untouched.
			if(angleMin > angleMax){
				vec.x = maxQuaternion.eulerAngles.x;
			}else{
				vec.x = minQuaternion.eulerAngles.x;	
			}
			thisTransform.localEulerAngles = vec; 
		}
	}
	
}
