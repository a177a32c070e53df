/*
 * Drives a single-player horse from keyboard, InControl gamepad, on-screen buttons and device
 * tilt, writing a forward speed and heading into the Rigidbody each frame while the Animator and
 * AudioSource follow the resulting velocity. Control runs only while the static start flag is
 * true, SlowMo.SlowMotion is false and boostFlag is set; the boost coroutine sets boostFlag and
 * launches the horse at speed 20. A jump turns off the second BoxCollider, and enablejump turns it
 * back on 1.5 s later. Trigger zones switch cameras and slow time, and the finish line starts
 * Cam2Move, which polls until the game-over panel can be shown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using InControl;
public class HorseControlFreeRider : MonoBehaviour {
	
	
	
	public float maxspeed = 50f;
	public float accel = 5f;
    public Animator anim;
    Rigidbody horse;
    float currentspeed;
    float constantSpeed;
    bool showGameOver;
    public GameObject cam1, cam2, cam3;
    public GameObject gameOverPanel,hud;
    bool jump = true;

    AudioSource audioSource;
    public AudioClip[] audioClip;
    bool audioTrigger;
    bool boostFlag = false;
    [SerializeField]
    Button jumpBtn, gallopBtn;
	
	/// <summary>
	/// Static, so it is shared by every instance and other classes; Start clears it, so boost waits
	/// until something else sets it to true.
	/// </summary>
	public static bool start = false;
	void Awake () {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
	 audioSource=	GetComponent<AudioSource> ();
    }
	void  Start ()  {
		
		start = false;
		
		
		horse = GetComponent<Rigidbody>();
		anim = GetComponent<Animator>();
		// Random.Range with ints excludes the upper bound, so the value is a whole number from 1
		// to 5.
		anim.SetFloat("Random",Random.Range(1, 6));
		currentspeed  = 0;
		
		// audioClip needs at least two entries: index 0 is the slower gait loop and index 1 the
		// fast gallop.
		audioSource.clip = audioClip[1];
		
		
		StartCoroutine("boost");
	
		// Clears listeners added at runtime to these buttons, so a press doesn't also reach
		// handlers bound earlier.
		jumpBtn.onClick.RemoveAllListeners ();
		gallopBtn.onClick.RemoveAllListeners ();
		
		jumpBtn.onClick.AddListener (delegate {JumpFun ();});
		gallopBtn.onClick.AddListener (delegate {GallopFun ();});

       
    }
	
	void Update () 
    {
        anim.SetFloat("Speed", horse.velocity.magnitude);
	
        if (start == true && SlowMo.SlowMotion == false && boostFlag)
        {
		
			
			 
            anim.SetFloat("turn", InputManager.ActiveDevice.LeftStick.X);
			
	  
            // After the sidecam trigger the speed is frozen at the captured constantSpeed;
            // otherwise the velocity keeps its magnitude but is turned to the current facing, so
            // rotating steers the motion.
            if (showGameOver)
                horse.velocity = transform.forward * constantSpeed;
            else
                horse.velocity = transform.forward * horse.velocity.magnitude;

			
            // Positive speed decays at twice accel per second (10/s with accel 5); negative speed
            // recovers at accel per second.
            if (currentspeed > 0 && showGameOver == false)
                currentspeed -= Time.deltaTime * accel * 2;
            else
                if (currentspeed < 0)
                currentspeed += Time.deltaTime * accel;
            if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.JoystickButton3))
            {
                // The limit is checked before adding, so speed can pass maxspeed by up to accel,
                // e.g. 48 + 5 = 53.
                if (currentspeed <= maxspeed)
                    currentspeed += accel;
                
                horse.velocity = transform.forward * currentspeed;
            }
			if (Input.GetKey ("s") || InputManager.ActiveDevice.Action4.IsPressed)
			{
				// Reverse builds only while speed lies between -5 and 5; with accel 5 each frame
				// subtracts about 1.67 until it reaches -5 or lower.
				if(currentspeed<5&&currentspeed>-5)
					currentspeed-=accel/3;
				horse.velocity = transform.forward * currentspeed;
				
			}
			
			if(Input.GetKeyUp("s") || InputManager.ActiveDevice.Action4.WasReleased)
                 {
				currentspeed=0;
				horse.velocity = transform.forward * currentspeed;
				audioSource.pitch=0.7f;
				

				}

				//balance control
			
			float input=0f;
			
			// Tilt factor from Input.acceleration.y: -0.4 or higher gives full speed, lower values
			// scale it down; e.g. y = -0.65 gives 0.3, so speed 50 becomes velocity 15.
			if(Input.acceleration.y>=-0.4f)
				input=1;			
			else if(Input.acceleration.y<-0.4 && Input.acceleration.y>=-0.6)
				input=0.5f;
			else if(Input.acceleration.y<-0.6 && Input.acceleration.y>=-0.7)
				input=0.3f;
			else if(Input.acceleration.y< -0.7 && Input.acceleration.y>=-0.85f)
				input=0.15f;
			else if(Input.acceleration.y< -0.85 )
				input=0.1f;
			else
				input=0;
			
			// This runs every frame, so speed climbs by accel per frame, and the velocity set here
			// replaces the ones set above in this frame.
			if (currentspeed <= maxspeed)
				currentspeed += accel;
			
			
				horse.velocity = transform.forward * currentspeed*input;
			
			// Tilt x turns the horse by h * 10 degrees per frame, with no deltaTime scaling.
			float h=Input.acceleration.x;

			//turn control
		
			transform.Rotate (Vector3.up* h * 10);
			

            // Steering is locked while jump is false, meaning during a jump.
            if ((Input.GetKey(KeyCode.RightArrow) || InputManager.ActiveDevice.LeftStickRight.IsPressed || InputManager.ActiveDevice.GetControl (InputControlType.LeftStickRight))  && jump)
            {
               
                transform.Rotate(Vector3.up * Time.deltaTime * 50);

               
            }
            else if ((Input.GetKey(KeyCode.LeftArrow) || InputManager.ActiveDevice.LeftStickLeft.IsPressed || InputManager.ActiveDevice.GetControl (InputControlType.LeftStickLeft)) && jump)
            {

                transform.Rotate(Vector3.up * Time.deltaTime * -50);

            }

            if (Input.GetKeyDown(KeyCode.JoystickButton0)  && jump)
            {
                anim.SetTrigger("jump");
				
				
				jump=false;
				SlowMo.jump=true;
                horse.velocity += transform.forward * accel;
				// Relies on the object having at least two BoxColliders; the one at index 1 stays
				// off until enablejump runs.
				GetComponents<BoxCollider>()[1].enabled=false;
				Invoke("enablejump",1.5f);
				audioSource.Pause();
            }
           
            if (horse.velocity.magnitude < 0.5f)
                horse.velocity = Vector3.zero;

            //SAUNDS

			audioSource.mute=false;
            // Below speed 2 the sound pauses. From 2 to 15 clip 0 plays, with pitch following
            // speed only while the pitch is above 0.7: speed 14 gives 0.84, and speed 10 gives
            // 0.6, after which the next frame sets 0.7.
            if (horse.velocity.magnitude < 2)
            {
                audioSource.volume = SaveData.saveData.GetFloat("sfx") * 0.2f;
                audioTrigger = false;
                audioSource.Pause();
			}else if (horse.velocity.magnitude < 15)
			{
				audioSource.clip=audioClip[0];
				if (audioSource.pitch > 0.7f)
					audioSource.pitch = horse.velocity.magnitude * 0.06f; 
				else
					audioSource.pitch = 0.7f;
				
				audioSource.volume = SaveData.saveData.GetFloat("sfx")*0.8f;
				// audioTrigger stops the slower clip from restarting every frame; the fast branch
				// clears it, so clip 1 starts once and the flag stays cleared until speed drops
				// back into the 2–15 band.
				if(!audioTrigger)
				{audioSource.Play();
					audioTrigger=true;
				}
			   
			}
            else if (audioTrigger)
            {
                if (horse.velocity.magnitude > 15)
                {

                    audioSource.volume = SaveData.saveData.GetFloat("sfx");
					if(horse.velocity.magnitude<18f)
						audioSource.pitch=0.95f;
					else 
						audioSource.pitch=0.98f;
                    audioSource.clip = audioClip[1];
                    audioSource.Play();
                    audioTrigger = false;
                }
            }
			
		}
		else if (SlowMo.SlowMotion == true)
		{
			audioSource.mute=true;
		}
	}
	/// <summary>
	/// Button counterpart of the JoystickButton0 jump, with the same gate plus the jump flag.
	/// </summary>
	public void JumpFun()
	{
		if (start == true && SlowMo.SlowMotion == false && boostFlag && jump)
		{
			anim.SetTrigger("jump");
			
			
			jump=false;
			SlowMo.jump=true;
			horse.velocity += transform.forward * accel;
			GetComponents<BoxCollider>()[1].enabled=false;
			Invoke("enablejump",1.5f);
			audioSource.Pause();
		}
	}
	
	public void GallopFun()
	{
		
		if (start == true && SlowMo.SlowMotion == false && boostFlag)
		{
			if (currentspeed <= maxspeed)
				currentspeed += accel;
			
			horse.velocity = transform.forward * currentspeed;
		}
		
		
	}


    IEnumerator boost()
    {

		// The launch waits at least 3 s and then until start becomes true.
		yield return new WaitForSeconds (3f);
		while(start==false){

			yield return null;
			
			
		}
			
		boostFlag = true;
		currentspeed=20;
		horse.velocity = transform.forward * currentspeed;
		
    }

	
	
	void enablejump()
	{
		audioSource.Play();
		jump=true;
		// Turns back on both colliders, including index 0, which the jump code never turns off.
		GetComponents<BoxCollider>()[0].enabled =true;
		GetComponents<BoxCollider>()[1].enabled=true;
	}
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "obstacle")
        {
            // Vector3.forward is the world axis, not the horse's facing; the next Update turns
            // this speed of 15 back along transform.forward.
            horse.velocity = Vector3.forward*15;
        }


        if (col.tag == "sidecam")
        {
            cam1.SetActive(false);
            cam2.SetActive(true);
            // Invoke runs on scaled time, so at 0.3 the 1.5 s delay for funcheck lasts about 5
            // real seconds.
            Time.timeScale = 0.3f;
            constantSpeed = horse.velocity.magnitude;
            showGameOver = true;
			StartCoroutine("mute");
			Invoke ("funcheck",1.5f);
		}
		
        if (col.tag == "finishline")
        {
            Invoke("Cam2Move", 0.5f);

		}
    }
	void funcheck(){
		SpawnHorses.myhorse = true;
	}
    void Cam2Move()
    {
		
		hud.SetActive (false);
		Time.timeScale = 1f;
		cam3.SetActive (true);
		cam2.SetActive(false);
		
		// Re-invokes itself every 0.5 s until more than nine ranks are counted or the level is 1,
		// then shows the panel 3 s later.
		if(RankInfo.count>9 || SaveData.saveData.GetInt("level")==1){
			
			Invoke("fun",3);
		}else{
			Invoke("Cam2Move", 0.5f);
		}


    }

    void fun()
    {
        // The panel opens only if it isn't already active and FreeRiderRank.scoreFlag is false.
        if (!gameOverPanel.activeInHierarchy && !FreeRiderRank.scoreFlag)
            gameOverPanel.SetActive(true);
    }

    void camchange()
    {
        cam1.SetActive(true);
        cam2.SetActive(false);
       
        GetComponent<BoxCollider>().enabled = true;
    }

	IEnumerator mute(){
		
		
		// Lowers the volume by 0.05 per step, so full volume takes 20 steps, about 1 s of scaled
		// time.
		while(audioSource.volume > 0)
		{
			audioSource.volume -= 0.05f;
			yield return new WaitForSeconds(0.05f);
		}
		
	}
}
