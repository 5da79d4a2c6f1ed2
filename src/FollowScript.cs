/*
 * Keeps this object at the offset from objectToFollow that it had in Start, and stops moving once
 * that object is destroyed.
 */
using UnityEngine;

public class FollowScript : MonoBehaviour 
{
	public GameObject objectToFollow;
	Vector3 adjustedPosition;
	
	// Use this for initialization
	void Start () 
	{
		// The offset is stored as target minus self, so subtracting it later restores the starting
		// gap.
		adjustedPosition.x = objectToFollow.transform.position.x - transform.position.x;
		adjustedPosition.y = objectToFollow.transform.position.y - transform.position.y;
		adjustedPosition.z = objectToFollow.transform.position.z - transform.position.z;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(objectToFollow != null)
		{
			transform.position = objectToFollow.transform.position - adjustedPosition;
		}
	}
}
