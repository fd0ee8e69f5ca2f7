/*
 * From each enable, checks every half second whether the particle system, children included, is
 * still alive; once it is not, the object is deactivated when OnlyDeactivate is set and destroyed
 * otherwise.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;
	
	void OnEnable()
	{
		StartCoroutine("CheckIfAlive");	
		
	}
	
	IEnumerator CheckIfAlive ()
	{	
		ParticleSystem ps = GetComponent<ParticleSystem>();
		
		while(ps != null)
		{

			yield return new WaitForSeconds(0.5f);
			if(!ps.IsAlive(true))
			{
				if(OnlyDeactivate)
				{ 
					gameObject.SetActive(false);
				}
				else
					GameObject.Destroy(gameObject);
				
				break;
			}
		}
	}
	
}
