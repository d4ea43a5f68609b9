/*
 * Clamps a transform's local yaw to between min and max degrees from the yaw it had at Start.
 * Start builds both limit rotations once, and each LateUpdate snaps the yaw to the nearer limit
 * whenever it leaves that band.
 */
using UnityEngine;

public class camerarotate : MonoBehaviour {
	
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
		Quaternion curRot = Quaternion.AngleAxis(thisTransform.localRotation.eulerAngles.y, Vector3.up);
		minQuaternion = curRot * Quaternion.AngleAxis(min, Vector3.up);	//得到最小值对应的Y轴旋转四元数  
		maxQuaternion = curRot * Quaternion.AngleAxis(max, Vector3.up);	//得到最大大值对应的Y轴旋转四元数  
		//计算取值范围
		range = max - min;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		//获取Camera当前的朝向四元数
		Quaternion curRot =thisTransform.localRotation;
		//获得Camera的Y轴朝向的四元数
		Quaternion curRotY = Quaternion.AngleAxis(curRot.eulerAngles.y, Vector3.up);	 
		//计算当前朝向四元数和最小值对应四元数的夹角
		float angleMin = Quaternion.Angle(curRotY, minQuaternion);
		//计算当前朝向四元数和最大值对应四元数的夹角
		float angleMax = Quaternion.Angle(curRotY, maxQuaternion);	  
		//如果任一夹角大于取值范围，则设置当前夹角为取值最接近的那个值，以达到限制的目的  
		if(angleMin > range || angleMax > range){
			Vector3 vec = curRot.eulerAngles;
			// Example: start yaw 0, min -30, max 30, so range is 60; at yaw 40 angleMin is 70 and
			// angleMax is 10, so the yaw becomes 30 while pitch and roll are kept.
			if(angleMin > angleMax){
				vec.y = maxQuaternion.eulerAngles.y;
			}else{
				vec.y = minQuaternion.eulerAngles.y;	
			}
			thisTransform.localEulerAngles = vec; 
		}
	}
	
	void OnGUI(){
	}
	
}
