// A plain stand-in for the Unity engine's colliders, renderers, sound, particles and UI: they hold
// their settings; nothing is drawn and nothing sounds.
namespace UnityEngine
{
	public class Collider : Behaviour
	{
	}
	
	// A radius around the object's position.
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}
	
	public class Collision
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
	}
	
	public class Material
	{
		public Color color = Color.white;
	}
	
	public class Renderer : Behaviour
	{
		public Material material = new Material();
	}
	
	public class AudioSource : Component
	{
		public float volume = 1;
		public bool isPlaying;
		
		public void Play()
		{
			isPlaying = true;
		}
	}
	
	public class ParticleSystem : Component
	{
		public float playbackSpeed = 1;
	}
	
	namespace UI
	{
		public class Text : Behaviour
		{
			public string text;
		}
		
		public class Image : Behaviour
		{
			public Color color = Color.white;
		}
	}
}
