using UnityEngine;

/// <summary>
/// Reloads the scene on a key press, but waits 1.5 s so a key held from play does not skip the
/// game-over screen.
/// </summary>
public class GameEnded : MonoBehaviour 
{
	float timer;
	
	// Update is called once per frame
	void Update () 
	{
		timer += Time.deltaTime;
		if(Input.anyKeyDown && timer > 1.5f)
		{
			Application.LoadLevel(Application.loadedLevel);	
		}
	}
}
