/*
 * Slides from startingPosition to endingPosition over animationTime seconds. Lerp clamps at 1, so
 * it then holds at the end.
 */
using UnityEngine;

public class SimpleAnimateScript : MonoBehaviour 
{
	public Vector3 startingPosition;
	public Vector3 endingPosition;
	float timer;
	public float animationTime;
	
	void Update()
	{
		timer += Time.deltaTime/(animationTime);
		
		transform.position = Vector3.Lerp(startingPosition, endingPosition, timer);
	}
}
