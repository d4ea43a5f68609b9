using UnityEngine;

/// <summary>
/// How much of a bullet's penetrateVal it takes to pass through this object.
/// </summary>
public class BulletPenetration : MonoBehaviour
{
	public int penetrateValue = 1;	//穿透需要的值
}
