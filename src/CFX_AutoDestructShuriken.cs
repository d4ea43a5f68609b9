/*
 * Once enabled, checks the particle system every half second and, when it and its children have
 * finished, either deactivates or destroys this object, then stops checking.
 */
#region

using System.Collections;
using UnityEngine;

#endregion

[RequireComponent(typeof (ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;
	
	private void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}
	
	private IEnumerator CheckIfAlive ()
	{
		while(true) {
			yield return new WaitForSeconds(0.5f);
			if(!particleSystem.IsAlive(true))
			{
				if(OnlyDeactivate)
				{
					gameObject.SetActive(false);
				}
				else
					Destroy(gameObject);
				
				break;
				
			}
		}
	}
}
