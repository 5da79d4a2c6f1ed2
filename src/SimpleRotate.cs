/*
 * Spins the object around its z axis at speed degrees per second.
 */
using UnityEngine;

public class SimpleRotate : MonoBehaviour 
{
	public float speed;
	
	void Update()
	{
		transform.Rotate(new Vector3(0, 0, speed)*Time.deltaTime);
	}
}
