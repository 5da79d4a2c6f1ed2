/*
 * A saucer that circles the world by turning its center object and descends while landing. After
 * landing, touching a GameController-tagged object makes it lower further, pulse the matching
 * building's colour for ten seconds, abduct it and fly off. A hit from a Player-tagged object
 * kills it and releases any target it held. An attack reports +1 to showWarning when it starts and
 * -1 once afterward, by escape or by death, so the manager's sign follows live attacks.
 * defaultTimer times the landing first and is then reset to time the attack descent.
 */
using UnityEngine;

public class Enemy : MonoBehaviour 
{
	public Vector3 adjustment;
	public Color colorEnd = Color.clear;
	public float duration = 0.5f;
	public GameObject kaboom;
	public GameObject center;
	bool attacking;
	public float speed = 5.0f;
	private float defaultTimer;
	GameObject lastTarget;
	string lastTargetName;
	public Color targetColorStart;
	public Renderer targetRenderer;
	GameObject smallTarget;
	bool alreadyDead;
	GameManagerScript gms;
	bool calledWarning;
	float effectTimer;
	bool landing = true;
	public float spawnHeight = 50;
	float attackHeight = 31.063f;
	float hoverHeight= 39.8f;
	float escapeTimeStart;
	
	void Start()
	{
		gms = GameObject.Find("_World").GetComponent<GameManagerScript>();
		// Moving center under _World with a random start angle makes each saucer begin its orbit
		// at a different point.
		center.transform.SetParent(GameObject.Find("_World").transform);
		center.transform.Rotate(0, 0, Random.Range(0f, 360f));
	}
	
	void Update()
	{
		if(attacking)
		{
			Attack();
		}
		else
		{
			center.transform.Rotate(new Vector3(0, 0, -speed) * Time.deltaTime);
		}
		
		if(landing)
		{
			// While landing, center is also rotated in the branch above, so the orbit runs at
			// double speed.
			center.transform.Rotate(new Vector3(0, 0, -speed) * Time.deltaTime);
			// At a quarter per second the descent reaches hoverHeight after 4 s, because Lerp
			// clamps at 1. Landing stays true until the timer passes 3, about 12 s after spawn.
			defaultTimer += Time.deltaTime/4;
			transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Lerp(spawnHeight, hoverHeight, defaultTimer), transform.localPosition.z);
			if(defaultTimer > 3)
			{
				landing = false;
			}
		}
	}
	
	void Attack()
	{
		if(defaultTimer > 1)
		{
			if(lastTarget == null)
			{
				// The building is looked up by the target's name with "0" in front, e.g. a target
				// named 5 maps to a building named 05.
				if(GameObject.Find("0"+lastTargetName) != null)
				{
					lastTarget = GameObject.Find("0"+lastTargetName);
					targetColorStart = lastTarget.GetComponent<Renderer>().material.color;
					targetRenderer = lastTarget.GetComponent<Renderer>();
				}
			}
			
			DisappearEffect();	
		}
		
		else if(defaultTimer < 1)
		{
			transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Lerp(hoverHeight, attackHeight, defaultTimer), transform.localPosition.z);
			defaultTimer += Time.deltaTime/4;
		}
		
		if(smallTarget == null)
		{
			// The start time is overwritten only while it is below 3. After that the saucer lerps
			// from its current height toward twice spawnHeight over about 2 s.
			if(escapeTimeStart < 3)
			{
				escapeTimeStart = Time.time;
			}
			
			if(calledWarning == false)
			{
				gms.showWarning(-1f);
				calledWarning = true;
			}
			
			transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Lerp(transform.localPosition.y, spawnHeight*2f, (Time.time - escapeTimeStart)/2), transform.localPosition.z);
			Destroy(center,2);	
		}
	}
	
	void DisappearEffect()
	{
		effectTimer += Time.deltaTime;
		
		if(effectTimer < 10)
		{
			// t swings between 0.3 and 0.7, and the swings speed up as effectTimer grows.
			float t = -Mathf.Cos(effectTimer*effectTimer)/5 + 0.5f;
			
			if(targetRenderer != null)
			{		
				gms.flash(t);
				targetRenderer.material.color = Color.Lerp(targetColorStart, new Color(0, 0, 0, 0.25f), t);
			}
		}
		
		if(smallTarget != null && effectTimer > 10)
		{
			GetComponent<AudioSource>().Play();
			gms.flash(0);	
			lastTarget.GetComponent<Building>().Abducted();
			Destroy(smallTarget);
		}
	}
	
	void OnCollisionEnter(Collision collision) 
	{
		if(collision.transform.tag == "GameController" && landing == false)
		{
			// The collider is disabled so no second saucer can grab the same target during this
			// attack.
			smallTarget = collision.gameObject;
			smallTarget.GetComponent<Collider>().enabled = false;
			lastTargetName = collision.transform.name;
			
			defaultTimer = 0;
			attacking = true;
			gms.showWarning(1f);
		}
		
		else if(collision.transform.tag == "Player" && alreadyDead == false)
		{		
			alreadyDead = true;
			Instantiate(kaboom, transform.position + adjustment, Quaternion.identity);
			gms.AlienDied();
			gms.flash(0);
			// Counts down only an attack that this saucer counted up and has not counted down yet.
			if(attacking == true && calledWarning == false)
			{
				gms.showWarning(-1f);
				calledWarning = true;
			}
			Destroy(center, 0.2f);
			// Re-enabling the collider lets another saucer take the released target. The colour is
			// only reset if a building renderer was found.
			if(attacking == true && smallTarget != null)
			{
				smallTarget.GetComponent<Collider>().enabled = true;
				
				if(targetRenderer != null)
				{
					attacking = false;
					targetRenderer.material.color = targetColorStart;
					effectTimer = 0;
				}
			}
		}
	}
}
