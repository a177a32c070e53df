/*
 * Networked horse controller in which only the local player's instance reads input and moves its
 * Rigidbody; the other instances return early from Update. Once SpawnHorses.raceStarted is set,
 * boost holds the horse at startSpeed for a short countdown and sets start. After that, input adds
 * speed, steers and jumps, and a RightControl whip raises maxspeed for a while through
 * DisableBeat. SlowMo.stamina lowers maxspeed, and EmoFun turns stamina and whip count into a
 * radial bar, a bar colour and emoji frames, killing the horse when whipping goes too far. The end
 * of the race goes from RankInfo.gameover through Cam2Move polling to the panel in fun.
 */
using UnityEngine;
using System.Collections;
using ProgressBar;
using InControl;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
public class HorseControlNetwork : NetworkBehaviour
{



    public float maxspeed = 50f, accel= 5f,deaccel=1f;
    public Animator anim;
	/// <summary>
	/// Static speed that boost forces on every horse during the countdown; at its default of 0 the
	/// horses stand still.
	/// </summary>
	public static float startSpeed=0;
    Rigidbody horse;
    float currentspeed,constantSpeed;
    bool ctrl=true, jump = true, whipBeat=true, audioTrigger=true ,camFlag=true,beating;
    /// <summary>
    /// Static, so it is shared by every horse instance in the scene.
    /// </summary>
    public static bool showGameOver;
    public GameObject cam1;
    public GameObject gameOverPanel,hud;
    AudioSource audioSource;
    public AudioClip[] audioClip;
	bool start=false;
	[SerializeField]
	ProgressRadialBehaviour prb;
	[SerializeField]
	Image whipbar,expression;
	[SerializeField]
	Sprite[] emoji;
	/// <summary>
	/// Rises by 1 per whip and decays in EmoFun; above 1 it shows a warning, and above 2.5 the
	/// horse dies.
	/// </summary>
	float whipcount=0;
	bool dead=false;
	GameObject[] cams;
    void Awake()
    {
		audioSource = GetComponent<AudioSource>();
		// constantSpeed keeps the base maxspeed from the Inspector, which the stamina tiers and
		// DisableBeat adjust from.
		constantSpeed = maxspeed;
		SaveData.saveData.SetBool("dead",false);
    }
	
	void Start ()
    {

        showGameOver = false;
        Time.timeScale = 1;
        horse = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
        anim.SetFloat("Random", (float)Random.Range(1, 6));


        audioSource.clip = audioClip[1];
		// Set here, so on its first local frame Update starts boost.
		SpawnHorses.raceStarted=true;
		StartCoroutine (CheckCam ());
		currentspeed = 20;
    }

	/// <summary>
	/// Every frame it searches MyCam-tagged objects and turns off the first one whose parent horse
	/// isn't the local player, with its AudioListener; after one is found the loop ends.
	/// </summary>
	IEnumerator CheckCam(){
		while(camFlag){

			cams=GameObject.FindGameObjectsWithTag("MyCam");
			for(int i=0;i<cams.Length;++i){
				if(!cams[i].GetComponentInParent<HorseControlNetwork>().isLocalPlayer){
					
					cams[i].GetComponentInParent<AudioListener>().enabled=false;
					cams[i].SetActive(false);
					camFlag=false;
					break;
				}
			}
			
		yield return null;
		}
		
	}
		
		
    void Update()
    {
		if(!isLocalPlayer)
			return;
			
		// ctrl makes sure boost is started only once.
		if (ctrl && SpawnHorses.raceStarted) {
			StartCoroutine("boost");
			ctrl = false;
		}

        anim.SetFloat("Speed", horse.velocity.magnitude);
        anim.SetFloat("Axis", Input.GetAxis("Horizontal"));
        
        if (SpawnHorses.raceStarted && start == true && SlowMo.SlowMotion == false &&dead==false)
        {


		
			horse.velocity = transform.forward * horse.velocity.magnitude;
		
			
	       
			// Stamina tiers: above 180 gives the base speed, above 150 base - 1, above 100 base -
			// 2, otherwise base - 3; e.g. base 50 with stamina 120 gives 48. They are skipped
			// while beating, so DisableBeat controls maxspeed then.
			if(SlowMo.stamina >180 && beating==false)
				maxspeed = constantSpeed;
			else if(SlowMo.stamina >150 && beating==false)
				maxspeed = constantSpeed-1;
			else if(SlowMo.stamina >100 && beating==false)
				maxspeed = constantSpeed-2;
			else if(beating==false)
				maxspeed = constantSpeed-3;

            if (currentspeed > 0 && showGameOver == false)
                currentspeed -= Time.deltaTime * deaccel;
			
            if (Input.GetKeyDown(KeyCode.W) || InputManager.ActiveDevice.Action1.WasPressed)
            {
                // The limit is checked before adding, so speed can pass maxspeed by up to accel.
                if (currentspeed <= maxspeed)
                    currentspeed += accel;
                
                horse.velocity = transform.forward * currentspeed;
            }
		
			
            if ((Input.GetKey(KeyCode.RightArrow) || InputManager.ActiveDevice.LeftStickRight.IsPressed) && jump)
            {
                transform.Rotate(Vector3.up * Time.deltaTime * 35);
                
            }
			else if ((Input.GetKey(KeyCode.LeftArrow) || InputManager.ActiveDevice.LeftStickLeft.IsPressed) && jump)
            {
                transform.Rotate(Vector3.up * Time.deltaTime * -35);
                
            }

            if ((Input.GetKeyDown(KeyCode.Space) || InputManager.ActiveDevice.LeftBumper.WasPressed) && jump)
            {
				   anim.SetTrigger("jump");
				
				jump=false;
				Invoke("enablejump",1.5f);
            }
           
			//WhipBeat	
			if(Input.GetKeyDown(KeyCode.RightControl) && whipBeat==true){
				anim.SetBool("WhipBeat",true);
				StopCoroutine("DisableBeat");
				beating=false;
				StartCoroutine("DisableBeat");
				whipcount+=1;
				
			}
			
            // audioTrigger alternates: true means the slower clip may start; false means it is
            // playing and a speed above 15 switches to clip 1. Pitch follows speed only while it
            // is above 0.6.
            if (horse.velocity.magnitude < 1)
			{
				audioSource.Pause();
			}
			else if (horse.velocity.magnitude < 15 && audioTrigger)
			{
				audioSource.Stop();
				audioSource.clip=audioClip[0];
				if (audioSource.pitch > 0.6f)
					audioSource.pitch = horse.velocity.magnitude * 0.06f; 
				
				audioSource.volume = SaveData.saveData.GetFloat("sfx");
				audioSource.Play();
				audioTrigger=!audioTrigger;
			   
			}
            else if (audioTrigger==false)
            {
                if (horse.velocity.magnitude > 15)
                {
					audioSource.Stop();
                    audioSource.clip = audioClip[1];
					audioSource.volume = SaveData.saveData.GetFloat("sfx");
					if(horse.velocity.magnitude<18)
					   audioSource.pitch=0.95f;
					else 
					   audioSource.pitch=0.98f;
					audioSource.Play();
                    audioTrigger = !audioTrigger;
                }
            }
			
		}
		else
		{
			
			horse.velocity = transform.forward * horse.velocity.magnitude;
			// Starts the game-over camera flow when the race is over for this horse and the panel
			// isn't showing.
			if(RankInfo.gameover && !gameOverPanel.activeInHierarchy && SpawnHorses.myhorse)
				Cam2Move ();	
			
		}
	
    }
	
	IEnumerator EmoFun(){
		while(true){
			
			if(SlowMo.stamina>1){
				// The radial bar shows half the stamina, e.g. 150 gives 75; below 2 the bar keeps
				// its last value.
				prb.Value=SlowMo.stamina/2;
			}
				
			
			
			if(whipcount>0)
				whipcount-=prb.Value*0.001f;
			else
				whipcount=0;
			
			if(whipcount<=1 && whipcount>0){
				whipbar.color= new Color32(255,125,0,255);
			    expression.sprite=emoji[7];
				yield return new WaitForSeconds(0.3f);
				expression.sprite=emoji[8];
				yield return new WaitForSeconds(0.3f);
				
			}else if(whipcount>1){
				
				// Death: the face blinks, dead is saved, the whip ramp stops, velocity becomes
				// zero and all child colliders go off. Then time runs at 10x, so the 35 s wait
				// lasts about 3.5 real seconds, before count 11 passes Cam2Move's check.
				if(whipcount>2.5f){
					whipbar.color= new Color32(0,0,0,255);
					expression.sprite=emoji[11];
					yield return new WaitForSeconds(0.3f);
					expression.sprite=emoji[12];
					yield return new WaitForSeconds(0.3f);
					expression.sprite=emoji[11];
					yield return new WaitForSeconds(0.3f);
					expression.sprite=emoji[12];
					yield return new WaitForSeconds(0.3f);
					SaveData.saveData.SetBool("dead",true);
					StopCoroutine("DisableBeat");
					dead=true;
					Time.timeScale=0.5f;
					anim.Play("dead");
					horse.velocity=Vector3.zero;
					BoxCollider[] box= gameObject.GetComponentsInChildren<BoxCollider>();

					foreach(BoxCollider b in box){
						b.enabled=false;
					}

					yield return new WaitForSeconds(1f);
			
					Time.timeScale=10f;
					yield return new WaitForSeconds(35f);
					SpawnHorses.myhorse=true;
					RankInfo.gameover=true;
					RankInfo.count=11;
					// StopAllCoroutines also ends this loop.
					StopAllCoroutines();

				}else{

					whipbar.color= new Color32(255,0,0,255);
					expression.sprite=emoji[9];
					yield return new WaitForSeconds(0.3f);
					expression.sprite=emoji[10];
					yield return new WaitForSeconds(0.3f);
				}
				
			}else if(SlowMo.stamina >160){
				expression.sprite=emoji[1];
				yield return new WaitForSeconds(0.3f);
				expression.sprite=emoji[2];
				yield return new WaitForSeconds(0.3f);
				whipbar.color= Color.green;
			
			}else if(SlowMo.stamina >110){
				
				whipbar.color= Color.green;
				expression.sprite=emoji[3];
				yield return new WaitForSeconds(0.3f);
				expression.sprite=emoji[4];
				yield return new WaitForSeconds(0.3f);
				expression.sprite=emoji[1];
				yield return new WaitForSeconds(0.3f);
				expression.sprite=emoji[2];
				yield return new WaitForSeconds(0.3f);
				
			}
			else{
				whipbar.color= Color.yellow;
				expression.sprite=emoji[3];
				yield return new WaitForSeconds(0.2f);
				expression.sprite=emoji[4];
				yield return new WaitForSeconds(0.2f);
				expression.sprite=emoji[7];
				yield return new WaitForSeconds(0.3f);
				expression.sprite=emoji[8];
				yield return new WaitForSeconds(0.3f);
			}
			yield return null;
			
		}
	
	}

	IEnumerator WhipBeatUI(){
		while (prb.isDone==false)
		{
			yield return new WaitForSeconds(0.3f);
		}
		yield return new WaitForSeconds(1f);
		
		whipBeat=true;
	}
	/// <summary>
	/// Ramp: maxspeed starts at the base and rises 0.25 every 0.33 s until it reaches base + 2,
	/// which takes 8 steps or about 2.6 s. After a 2 s pause it falls 1 every 0.5 s back to the
	/// base, e.g. 52 to 50 in two steps. Each step also sets the velocity.
	/// </summary>
	IEnumerator DisableBeat(){
		whipBeat = false;
		beating=true;
	    // The chained assignment resets maxspeed to the base and keeps that value in speed.
	    float speed = maxspeed=constantSpeed;
		
		while(speed+2 >maxspeed )
		{
			maxspeed+=0.25f;
			
			horse.velocity = transform.forward * maxspeed;
			
			yield return new WaitForSeconds(0.33f);
		}
		anim.SetBool("WhipBeat",false);
		yield return new WaitForSeconds(2);
		
		whipBeat = true;
		
		while(maxspeed>speed)
		{
			maxspeed--;
			horse.velocity = transform.forward * maxspeed;
			yield return new WaitForSeconds(0.5f);
		}
		
		beating=false;
	}
	
    /// <summary>
    /// With 0.3 s between passes, i reaches 2 on the fourth pass, about 0.9 s in, which sets start.
    /// It reaches 6 on the twelfth pass, about 3.3 s in, and the loop ends; each pass forces the
    /// velocity to startSpeed. Halves add exactly in floating point, so the == checks hit.
    /// </summary>
    IEnumerator boost()
    {

		audioSource.Play ();
		float i=0;
		while(true){
			
			i=i+0.5f;
	
		

					
				// currentspeed takes the velocity from before the override, so control resumes
				// from that speed.
				currentspeed = horse.velocity.magnitude;
				horse.velocity = transform.forward * startSpeed;
				if(i==2)
					start=true;
				if(i==6)
					break;

			yield return new WaitForSeconds(0.3f);
		}
		
        
    }

	
	
	
	void enablejump()
	{
		jump=true;
		GetComponent<BoxCollider>().enabled =true;
	}
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "obstacle")
        {
			// Keeps one third of the speed along the world forward axis, e.g. 30 becomes 10; the
			// next Update turns it back to the horse's facing.
			horse.velocity = Vector3.forward*(horse.velocity.magnitude/3);
		}


        if (col.tag == "sidecam")
        {
			StartCoroutine("mute");
        }
		

    }
	void funcheck(){
		
		// Setting SlowMotion stops Update's control branch for this horse.
		SlowMo.SlowMotion=true;
		SpawnHorses.myhorse = true;
		Time.timeScale = 1f;
	}
    void Cam2Move()
    {
		hud.SetActive (false);
		Time.timeScale = 1f;
		
		// Re-invokes itself every 0.5 s until more than nine ranks are counted or the level is 1,
		// then shows the panel 3 s later.
		if(RankInfo.count>9 || SaveData.saveData.GetInt("level") == 1){
			Invoke("fun",3);
		}else{
			Invoke("Cam2Move", 0.5f);
		}


    }

    void fun()
    {
			gameOverPanel.SetActive(true);
			// The panel is activated first because GameObject.Find returns only active objects;
			// selecting "next" gives gamepad navigation a starting button.
			GameObject firstButton = GameObject.Find("next");
			EventSystem.current.SetSelectedGameObject(firstButton);
    }

    void camchange()
    {
        cam1.SetActive(true);

        GetComponent<BoxCollider>().enabled = true;
    }

	IEnumerator mute(){
		
		
		// Lowers the volume by 0.05 every 0.05 scaled seconds until it reaches zero.
		while(audioSource.volume > 0)
		{
			audioSource.volume -= 0.05f;
			yield return new WaitForSeconds(0.05f);
		}
	}
}
