using UnityEngine;

/// <summary>
/// Plays the snow particles at one fifth of their normal speed.
/// </summary>
public class SnowScript : MonoBehaviour 
{
	public ParticleSystem pSystem;
	
	// Use this for initialization
	void Start () 
	{
		pSystem.playbackSpeed = 0.2f;
	}
}
