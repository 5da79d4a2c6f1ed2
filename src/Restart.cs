using UnityEngine;

/// <summary>
/// Reloads the current scene as soon as this object starts.
/// </summary>
public class Restart : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		Application.LoadLevel(Application.loadedLevel);
	}
}
