/*
 * Parents this effect under _World so it turns with it, and removes it after deathTimer seconds.
 */
using UnityEngine;

public class LandingEffect : MonoBehaviour 
{
	public float deathTimer = 2.1f;
	
	// Use this for initialization
	void Start () 
	{
		transform.parent = GameObject.Find("_World").transform;
		Destroy(gameObject, deathTimer);
	}
}
