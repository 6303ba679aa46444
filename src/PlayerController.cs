/*
 * Drives a 2D platformer player. FixedUpdate moves it from hor, tilts its sprite on slope tiles,
 * recomputes isGrounded and feeds the animator. Update samples a circle at groundCheck for ice,
 * slope and speed tiles and handles the Jump button. A jump is allowed while grounded, on a slope,
 * or once in the air; doubleJump marks the air jump as spent and is cleared on ground. Input from
 * other code arrives through setflor and jump.
 */
using UnityEngine;


public class PlayerController : MonoBehaviour 
{
	public Transform groundCheck;
	public LayerMask whatIsGround;
	public LayerMask slippery;

	public LayerMask schraege;

    public LayerMask speedTilLayer;
    public bool onSpeedtile;

	public float maxSpeed = 50f;
	[HideInInspector]
	public bool lookingRight = true;
	public float jumpForce = 3400f;
	public float slipperyjumpForce = 180f;
	public float slipperygravy =200f;
	public float verticalSpeed = 50f;

	public bool doubleJump;

    public GameObject Boost;
    private Animator cloudanim;
    public GameObject Cloud;

	public bool onIce;
	public bool onSchraege;

	private Rigidbody2D rb2d;
	private Animator anim;
	public bool isGrounded;

	public Vector3 playeranfangpos;
	public Vector3 respawnpoint;

	/// <summary>
	/// A sign used to mirror the slope tilt; Flip negates it together with the scale.
	/// </summary>
	public int lookingri = -1;
	public bool onPc= true;

	public SoundManager sounmanager;

	public float hor;

	public Transform leftground,rightground;

	public Transform rotLeft,rotRight;

	public GameObject playertexture;

	// Use this for initialization
	void Start () 
	{
		if(onPc)
		{
			lookingri =1;
		}
		else
		{
            lookingri = 1;
		}
		rb2d = GetComponent<Rigidbody2D>();
		anim = GetComponent<Animator>();
	
	}

	public void setStartpos(Vector3 pos)
	{
		playeranfangpos =pos;
		respawnpoint= playeranfangpos;
	}
	
	void OnCollisionEnter2D (Collision2D collision2D)
	{
		if(collision2D.gameObject.tag =="HalfBlackTileSlipper")
		{	
			onIce=true;	
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// These radius 2 checks reach farther than the 0.1 grounded checks in FixedUpdate.
		onIce = Physics2D.OverlapCircle(groundCheck.position, 2f, slippery);
		onSchraege = Physics2D.OverlapCircle(groundCheck.position, 2f, schraege);
        onSpeedtile = Physics2D.OverlapCircle(groundCheck.position, 2f, speedTilLayer);



        if(Settings.isPlaying)
		{
			if(Input.GetButtonDown("Jump") )
			{
				// This passes on the ground, on a slope, or in the air before the air jump is
				// spent. An airborne jump spends it and also adds jumpForce as a force on top of
				// the set velocity.
				if(isGrounded || onSchraege|| !doubleJump)
				{
					if(LifeController.playerdead==false)
					{
						playertexture.transform.rotation = Quaternion.Euler(0f,0f,0);
						onIce = false;
						sounmanager.playerjump();
						rb2d.velocity = new Vector3(0.0f, jumpForce, 0.0f);
						
						
						if(doubleJump==false && isGrounded == false)
						{
							doubleJump = true;
							rb2d.AddForce(new Vector2(0f,jumpForce));
						}
					}
				}
			}

			// This runs after the block above in the same frame whenever doubleJump is still
			// false, as on a grounded jump, and sets the vertical velocity to jumpForce again.
			if (Input.GetButtonDown("Jump") && doubleJump==false && LifeController.playerdead==false)
			{
                if (!onSpeedtile)
                {
                   rb2d.velocity = new Vector3(0.0f, jumpForce, 0.0f); 
                }
                else
                {
                    rb2d.velocity = new Vector3(rb2d.velocity.x, jumpForce, 0.0f);
                }
			}
		}
	}

	public void jump()
	{
		// The same gate as the Jump button, but it keeps horizontal velocity on a speed tile and
		// adds no extra force.
		if(isGrounded || onSchraege|| !doubleJump)
		{
			if(LifeController.playerdead==false)
			{
				if(Settings.isPlaying)
				{
					playertexture.transform.rotation = Quaternion.Euler(0f,0f,0);
					onIce = false;
					sounmanager.playerjump();
                    if (!onSpeedtile)
                    {
                        rb2d.velocity = new Vector3(0.0f, jumpForce, 0.0f);
                    }
                    else
                    {
                        rb2d.velocity = new Vector3(rb2d.velocity.x, jumpForce, 0.0f);
                    }
					if(doubleJump==false && isGrounded == false)
					{
						doubleJump = true;
					}
				}
			}
		}
	}
	public void setflor(float x)
	{
		hor= x;
	}
	
	void FixedUpdate ()
	{
		RaycastHit2D hitright = Physics2D.Raycast(rotRight.position, Vector2.up, Mathf.Infinity, whatIsGround);
		RaycastHit2D hitleft = Physics2D.Raycast(rotLeft.position, Vector2.up, Mathf.Infinity, whatIsGround);
		//raycast
		Debug.DrawLine (rotRight.position, hitright.point, Color.cyan);
		Debug.DrawLine (rotLeft.position, hitleft.point, Color.cyan);
		
		
		RaycastHit2D hit = Physics2D.Raycast(groundCheck.position, Vector2.up, Mathf.Infinity, whatIsGround);
		
		Debug.DrawLine (groundCheck.position, hit.point, Color.cyan);
		if(onSchraege)
		{
			// Only a hit within 3 units counts. A tile with rot 0 tilts the sprite -45 times
			// lookingri and rot 90 tilts it +45, so facing right on a rot 0 tile gives -45
			// degrees.
			if(hit && (hit.distance < 3))
			{
				if(hit.transform.tag =="HalfBlackTile" || hit.transform.tag =="HalfBlackTileSlipper")
				{
					if(hit.transform.gameObject.GetComponent<ItemRot>().rot == 0)
					{
						playertexture.transform.rotation = Quaternion.Euler(0f,0f,-45*lookingri);
					}
					if(hit.transform.gameObject.GetComponent<ItemRot>().rot == 90)
					{
						playertexture.transform.rotation = Quaternion.Euler(0f,0f,45*lookingri);
					}
				}
			}
			
			// On a slope that is not ice, horizontal velocity is zeroed, so only the transform
			// movement below moves the player.
			if(!onIce)
			{
				rb2d.velocity = new Vector2(0,rb2d.velocity.y);
			}
		}
		else
		{
			playertexture.transform.rotation = Quaternion.Euler(0f,0f,0);
		}
		


		
		if(isGrounded || onSchraege)
		{
			doubleJump = false;
		}
		if(onPc)
		{
			hor = Input.GetAxis("Horizontal");
		}

		anim.SetFloat("Speed", Mathf.Abs(hor));

		if(LifeController.playerdead==false)
		{
			if(Settings.isPlaying)
			{
				// This moves the transform, not the rigidbody: hor 1 with maxSpeed 50 gives 50
				// units per second along transform.right.
				transform.position += transform.right * hor * maxSpeed * Time.deltaTime;
                //Change Speed Tile 2
                if (onSpeedtile)
                {
                    if (hit && hit.transform.gameObject.GetComponent<SpeedTileSetting>()!=null)
                    {
                        // A speed tile adds twice maxSpeed times its richtung, so richtung 1 adds
                        // 100 units per second on top of the player's own input.
                        transform.position += transform.right * maxSpeed*2 * Time.deltaTime*hit.transform.gameObject.GetComponent<SpeedTileSetting>().richtung; 
                        rb2d.velocity = new Vector3(3.0f, rb2d.velocity.y, 0.0f);
                         
                    }
                    
                }
			}
		}
		
		// The centre probe is checked first, with the left and right probes as fallbacks, and
		// being on ice forces the result to true.
		isGrounded = Physics2D.OverlapCircle(groundCheck.position, 0.1f, whatIsGround);
		
		if(isGrounded == true)
		{
			if(!onSpeedtile)
            {
                rb2d.velocity = new Vector2(0, rb2d.velocity.y);
            }
            else
            {
                rb2d.velocity = new Vector2(rb2d.velocity.x, rb2d.velocity.y);
            }
           
		}

		if(!isGrounded)
		{
			isGrounded = Physics2D.OverlapCircle(leftground.position, 0.1f, whatIsGround);
		}
		if(!isGrounded)
		{
			isGrounded = Physics2D.OverlapCircle(rightground.position, 0.1f, whatIsGround);
		}

		if(onIce)
		{
			isGrounded = true;
		}




		
		anim.SetBool("IsGrounded",isGrounded);
		
		// It flips only when input points against the current facing, so zero input keeps the last
		// direction.
		if (hor > 0 && !lookingRight)
			Flip();
		else if (hor < 0 && lookingRight)
			Flip();
		
		anim.SetFloat("vSpeed", rb2d.velocity.y);
	}

	private void OnDrawGizmos(){
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(groundCheck.position,2);
	}
	

	
	public void Flip ()
	{
		lookingRight = !lookingRight;
		// lookingri and the x scale are negated together with lookingRight, so the slope tilt and
		// the sprite stay matched.
		lookingri*=-1;
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}

	public void respawn()
	{
		gameObject.GetComponent<Transform>().position = respawnpoint;
	}

	public void goStart()
	{
		gameObject.GetComponent<Transform>().position = playeranfangpos;
	}
	void Show(string layer)
	{
		Camera.main.cullingMask |= 1<<LayerMask.NameToLayer(layer);
	}
	
	void Hide(string layer)
	{
		Camera.main.cullingMask &= ~(1<<LayerMask.NameToLayer(layer));
	}

}
