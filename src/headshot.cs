using UnityEngine;

/// <summary>
/// On a zombie's head collider; gunfire reads it for a headshot.
/// </summary>
public class headshot : MonoBehaviour
{
	public bool isdead = false;		//头已经被打掉，不再算爆头
	public bool isActive = true;	//现在可以被爆头
}
