/*
 * Destroys this object on the first frame that it has no child transforms.
 */
using UnityEngine;

public class CFX_AutodestructWhenNoChildren : MonoBehaviour 
{
	void Update () 
	{
		if(transform.GetChildCount() == 0)
			Destroy(gameObject);
	}
}
