/*
 * Drives the player. Lower-left and lower-right touches push sFactor within 0 to 1, which maps to
 * a speed from -maxSpeed to maxSpeed. That speed turns the world and the character. An upper-half
 * touch starts a fixed parabolic hop. TouchInputs runs last in Update, so movement and jumps act
 * on the touches read in the previous frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovementScript : MonoBehaviour 
{
	public GameObject world;
	public float maxSpeed;
	float currentSpeed = 0;
	public float acceleration;
	public float deacceleration;
	
	public Vector3 jumpHeight;
	public float airTime;
	Vector3 originalPosition;
	float calculatedJump;
	bool doingJump;
	float xJump;
	
	public GameObject landingEffect;
	
	float touchHorizontal;
	float touchVertical;
	public Image controls;
	bool firstTouch = true;
	
	/// <summary>
	/// 0.5 is the neutral value that maps to zero speed.
	/// </summary>
	float sFactor = 0.5f;
	
	// Use this for initialization
	void Start () 
	{
		LoudDebug();
		originalPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		InputControl();
		Jump();
		
		if(touchVertical != 0)
		{
			doingJump = true;
		}
		
		TouchInputs();
	}
	
	void TouchInputs()
	{
		touchVertical = 0;
		touchHorizontal = 0;
		
		if (Input.touchCount > 0) 
		{
			if(firstTouch)
			{
				firstTouch = false;
				controls.enabled = false;
			}
			
			for (int i = 0; i < Input.touchCount; i++) 
			{
				Touch t = Input.GetTouch(i);
				// Touches in the lower half steer and any touch in the upper half counts as a
				// jump. A touch exactly on the vertical midline in the lower half is ignored.
				if(t.position.x < Screen.width/2 && t.position.y < Screen.height/2)
				{
					touchHorizontal--;
				}
                
				else if(t.position.x > Screen.width/2 && t.position.y < Screen.height/2)
				{
					touchHorizontal++;	
				}
				
				
				
				else if(t.position.y > Screen.height/2)
				{
					touchVertical++;	
				}
			}
		}	
	}
	
	void InputControl()
	{
		if(touchHorizontal > 0 && sFactor < 1)
		{
			// The step can overshoot 1 for one frame; the next branch clamps it on the following
			// frame.
			sFactor += touchHorizontal*Time.deltaTime*acceleration;
		}
		else if(touchHorizontal > 0 && sFactor > 1)
		{
			sFactor = 1;	
		}
		
		
		if(touchHorizontal < 0 && sFactor > 0)
		{
			sFactor += touchHorizontal*Time.deltaTime*acceleration;
		}
		else if(touchHorizontal < 0 && sFactor < 0)
		{
			sFactor = 0;	
		}
		
		// Speed only relaxes toward neutral when there is no steering and no jump, so a hop keeps
		// its momentum.
		if(touchHorizontal == 0 && !doingJump)
		{
			sFactor = Mathf.Lerp(sFactor, 0.5f, deacceleration*Time.deltaTime);
		}
		
		currentSpeed = Mathf.Lerp(-maxSpeed, maxSpeed, sFactor);
		
		RotateWorld(currentSpeed);
		RotateCharacter(currentSpeed);
	}
	
	void Jump()
	{
		if(doingJump)
		{				
			if(xJump < 0.53f)
			{
				xJump += Time.deltaTime*(1/airTime);
				// The curve -15x²+8x peaks near x=0.267 at about 1.07 and falls to about 0.03 at
				// x=0.53. The hop therefore lasts about 0.53×airTime seconds and ends close to the
				// ground.
				calculatedJump = -15*(xJump*xJump) + 8*xJump;

				transform.position = Vector3.Lerp(originalPosition, originalPosition + jumpHeight, calculatedJump);
			}
			
			else
			{
				xJump = 0;
				doingJump = false;
				transform.position = originalPosition;
				Instantiate(landingEffect, new Vector3(0, 12.124f, 0.008f), Quaternion.identity);
			}		
		}
	}
	
	void RotateWorld( float s)
	{
		// The world turns at 8% of the character's rate and in the opposite direction.
		world.transform.Rotate(0,0, s*0.08f*Time.deltaTime);
	}
	
	void RotateCharacter(float s)
	{
		transform.Rotate (0,0,-s*Time.deltaTime);		
	}
 	
	void LoudDebug()
	{
		if(world == null)
		{
			world = GameObject.Find("_World");
			print("LoudDebug! - Please assign _World to " + gameObject.name);
		}
	}
}
