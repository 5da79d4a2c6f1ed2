/*
 * Keeps one persistent music player across scene reloads. It survives only when exactly one
 * MainCamera-tagged object exists, and otherwise destroys itself.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	float timer;
	
	void Awake () 
	{
	 	if (GameObject.FindGameObjectsWithTag("MainCamera").Length == 1)
		{
			DontDestroyOnLoad(transform.gameObject);
			GetComponent<AudioSource>().Play();
			GetComponent<AudioSource>().volume = 0;
		}
		
		else
		{
			Destroy(gameObject);	
		}
	}
	
	void Update()
	{
		timer += Time.deltaTime*0.2f;
		
		// The volume rises 0.2 per second and stops being set just under 0.8, after about four
		// seconds.
		if(timer < 0.8f)
		{
			GetComponent<AudioSource>().volume = timer;	
		}
	}
}
