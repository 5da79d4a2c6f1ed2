/*
 * A house that can be lost only once. It is lost either through Abducted or by being hit by a
 * Player-tagged object. Each path spawns its own effect, removes target and reports the loss to
 * the manager.
 */
using UnityEngine;

public class Building : MonoBehaviour 
{
	public Vector3 adjustment;
	/// <summary>
	/// The two loss paths share this flag, so the manager counts each house at most once.
	/// </summary>
	bool firstDeath = true;
	public GameObject poofEffect;
	public GameObject zapEffect;
	public GameObject target;
	public GameManagerScript gms;
	
	public void Abducted()
	{
		if(firstDeath == true)
		{
			Destroy(gameObject, 0.1f);
			Instantiate(zapEffect, transform.position + adjustment, Quaternion.identity);
			firstDeath = false;
			Destroy(target,0);
			gms.HouseDestroyed(transform.name, 2);
		}
	}
	
	void OnCollisionEnter(Collision collision) 
	{
		if(firstDeath == true && collision.transform.tag == "Player")
		{
			Destroy(gameObject, 0.3f);
			Instantiate(poofEffect, transform.position + adjustment, Quaternion.identity);
			firstDeath = false;
			Destroy(target,0);
			gms.HouseDestroyed(transform.name, 1);
		}
	}
}
