/*
 * Limits a transform's local roll about its z axis to between min and max degrees around its roll
 * at Start. The limit rotations are fixed once in Start, and each LateUpdate measures the roll
 * against them.
 */
using UnityEngine;

public class camerarotatez : MonoBehaviour {
	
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
		Quaternion curRot = Quaternion.AngleAxis(thisTransform.localRotation.eulerAngles.z, Vector3.forward);
		minQuaternion = curRot * Quaternion.AngleAxis(min, Vector3.forward);	//得到最小值对应的Z轴旋转四元数  
		maxQuaternion = curRot * Quaternion.AngleAxis(max, Vector3.forward);	//得到最大大值对应的Z轴旋转四元数  
		//计算取值范围
		range = max - min;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		//获取Camera当前的朝向四元数
		Quaternion curRot =thisTransform.localRotation;
		//获得Camera的Z轴朝向的四元数
		Quaternion curRotZ = Quaternion.AngleAxis(curRot.eulerAngles.z, Vector3.forward);	 
		//计算当前朝向四元数和最小值对应四元数的夹角
		float angleMin = Quaternion.Angle(curRotZ, minQuaternion);
		//计算当前朝向四元数和最大值对应四元数的夹角
		float angleMax = Quaternion.Angle(curRotZ, maxQuaternion);	  
		//如果任一夹角大于取值范围，则设置当前夹角为取值最接近的那个值，以达到限制的目的  
		if(angleMin > range || angleMax > range){
			Vector3 vec = curRot.eulerAngles;
			if(angleMin > angleMax){
				vec.z = maxQuaternion.eulerAngles.z;
			}else{
				vec.z = minQuaternion.eulerAngles.z;	
			}
			thisTransform.localEulerAngles = vec; 
		}
	}
}
