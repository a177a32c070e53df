/*
 * Records a rolling buffer of the player horse's pose and velocity at each physics step, and
 * optionally the same for nine AI horses. It plays that buffer back as a half-speed slow-motion
 * replay through cutaway cameras. A separate coroutine drains and refills an on-screen stamina bar
 * from the player's speed. RollUp waits one second, then finds the player, pointer and cameras
 * that the replays and the stamina loop use; the stamina loop itself waits at least two seconds
 * first. Replay is started through CallSlow and Replay2 through CallReplay2; both copy the
 * buffers, drive the bodies with recorded velocities rather than positions, and change
 * Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SlowMo : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
		// Nine buffers, one per AI slot; AIRollUp samples this many and Replay2 replays this many,
		// using the same index into AITransform and AIRigidbody.
		listAI=new List<PlayerInfo>[9];

		for(int i=0;i<listAI.Length;i++)
		{
			listAI[i]=new List<PlayerInfo>();
		}

		// These hold nulls until AIRollUp fills them, and Replay2 checks for null to leave the AI
		// horses alone when that never happened.
		AITransform=new Transform[AI.Length];
		AIRigidbody=new Rigidbody[AI.Length];

		jump=false;
		StartCoroutine("RollUp");
		if(staminabar!=null)
			StartCoroutine("StaminaUpdate");
		SlowMotion=false;
		stamina=200f;
		// AI recording is skipped in the two free-ride scenes and when the saved level is 1.
		if(SceneManager.GetActiveScene().name!="112Free Rider day")
		{
			if(SceneManager.GetActiveScene().name!="111Free Rider open day")
			{
				if(SaveData.saveData.GetInt("level")!=1)
				{
					StartCoroutine(AIRollUp());
				}
			}
		}
	}

	/// <summary>
	/// r and g act as a two-stage position: full stamina is (0,255) green, halfway is (255,255)
	/// yellow, empty is (255,0) red. Above speed 20 it raises r, then lowers g; below 20 it raises
	/// g, then lowers r. Stamina and the bar height follow, and each outer pass ends with a
	/// one-second wait.
	/// </summary>
	IEnumerator StaminaUpdate()
	{
		byte r=0;
		byte g=255;
		yield return new WaitForSeconds(2f);
		while(!SpawnHorses.raceStarted)
		{
			yield return null;
		}
		yield return new WaitForSeconds(staminaTime);
		// The bar height is sizeDelta.y = stamina - 200, so 0 when full and about -100 at halfway.
		staminaRect=staminabar.gameObject.GetComponent<RectTransform>();
		while(true)
		{
			// Copied once per outer pass, before that pass changes the colour.
			staminaBarColor=staminabar.color;
			if(playerRigidbody.velocity.magnitude>20f)
			{
				// Above 30, r rises 3 every ten physics steps; between 20 and 30 it rises 2 every
				// fifteen; at exactly 30, or at 20 or less, the loop breaks and the stage holds.
				// Example: r=249 plus 3 is 252, over 250, so r snaps to 255 and stamina = 200 -
				// 255*0.393 ≈ 99.8. A stored r is at most 250 before adding, so the byte never
				// wraps.
				while(g==255 && r<255)
				{
					if(playerRigidbody.velocity.magnitude>30f)
					{
						r+=3;
						if(r>250)
						{
							r=255;
						}
						stamina=200f-(r*0.393f);
						staminaRect.sizeDelta=new Vector2(staminaRect.sizeDelta.x,stamina-200);
						staminabar.color=new Color32(r, g, 0, 255);
						yield return new WaitForSeconds(Time.fixedDeltaTime*10);
					}
					else if(playerRigidbody.velocity.magnitude<30f)
					{
						if(playerRigidbody.velocity.magnitude>20f)
						{
							r+=2;
							if(r>250)
							{
								r=255;
							}
							stamina=200f-(r*0.393f);
							staminaRect.sizeDelta=new Vector2(staminaRect.sizeDelta.x,stamina-200);
							staminabar.color=new Color32(r, g, 0, 255);
							yield return new WaitForSeconds(Time.fixedDeltaTime*15);
						}
						else
						{
							break;
						}
					}
					else
					{
						break;
					}
				}

				// g falls and stamina = g*0.393 runs from about 100 down, but the bar only moves
				// while stamina is over 50 (g above 127). It stops near -150 while the colour goes
				// on to red. A g under 5 snaps to 0, so the byte never wraps below zero.
				while(r==255 && g>0)
				{
					if(playerRigidbody.velocity.magnitude>30f)
					{
						g-=3;
						if(g<5)
						{
							g=0;
						}
						stamina=g*0.393f;
						if(stamina>50f)
						{
							staminaRect.sizeDelta=new Vector2(staminaRect.sizeDelta.x,stamina-200);
						}
						staminabar.color=new Color32(r, g, 0, 255);
						yield return new WaitForSeconds(Time.fixedDeltaTime*6);
					}
					else if(playerRigidbody.velocity.magnitude<30f)
					{
						if(playerRigidbody.velocity.magnitude>20f)
						{
							g-=2;
							if(g<5)
							{
								g=0;
							}
							stamina=g*0.393f;
							if(stamina>50f)
							{
							staminaRect.sizeDelta=new Vector2(staminaRect.sizeDelta.x,stamina-200);
							}
							staminabar.color=new Color32(r, g, 0, 255);
							yield return new WaitForSeconds(Time.fixedDeltaTime*10);
						}
						else
						{
							break;
						}
					}
					else
					{
						break;
					}
				}
			}
			else if(playerRigidbody.velocity.magnitude<20f)
			{
				// g rises back to 255 (red to yellow), with stamina = g*0.392.
				while(r==255 && g<255)
				{
					if(playerRigidbody.velocity.magnitude<20f)
					{
						if(playerRigidbody.velocity.magnitude>5f)
						{
							g+=2;
							if(g>250)
							{
								g=255;
							}
							stamina=g*0.392f;
							if(stamina>50f)
							{
							staminaRect.sizeDelta=new Vector2(staminaRect.sizeDelta.x,stamina-200);
							}
							staminabar.color=new Color32(r, g, 0, 255);
							yield return new WaitForSeconds(Time.fixedDeltaTime*10);
						}
						else
						{
							g+=3;
							if(g>250)
							{
								g=255;
							}
							stamina=g*0.392f;
							if(stamina>50f)
							{
							staminaRect.sizeDelta=new Vector2(staminaRect.sizeDelta.x,stamina-200);
							}
							staminabar.color=new Color32(r, g, 0, 255);
							yield return new WaitForSeconds(Time.fixedDeltaTime*6);
						}
					}
					else
					{
						g+=3;
						if(g>250)
						{
							g=255;
						}
						stamina=g*0.392f;
						if(stamina>50f)
						{
							staminaRect.sizeDelta=new Vector2(staminaRect.sizeDelta.x,stamina-200);
						}
						staminabar.color=new Color32(r, g, 0, 255);
						yield return new WaitForSeconds(Time.fixedDeltaTime*6);
					}
				}
				// r falls to 0 (yellow to green), and stamina returns to 200 at r=0.
				while(g==255 && r>0)
				{
					if(playerRigidbody.velocity.magnitude<20f)
					{
						if(playerRigidbody.velocity.magnitude>5f)
						{
							r-=2;
							if(r<5)
							{
								r=0;
							}
							stamina=200f-(r*0.392f);
							staminaRect.sizeDelta=new Vector2(staminaRect.sizeDelta.x,stamina-200);
							staminabar.color=new Color32(r, g, 0, 255);
							yield return new WaitForSeconds(Time.fixedDeltaTime*10);
						}
						else
						{
							r-=3;
							if(r<5)
							{
								r=0;
							}
							stamina=200f-(r*0.392f);
							staminaRect.sizeDelta=new Vector2(staminaRect.sizeDelta.x,stamina-200);
							staminabar.color=new Color32(r, g, 0, 255);
							yield return new WaitForSeconds(Time.fixedDeltaTime*6);
						}
					}
					else
					{
							r-=3;
							if(r<5)
							{
								r=0;
							}
							stamina=200f-(r*0.392f);
							staminaRect.sizeDelta=new Vector2(staminaRect.sizeDelta.x,stamina-200);
							staminabar.color=new Color32(r, g, 0, 255);
							yield return new WaitForSeconds(Time.fixedDeltaTime*6);
					}
				}
			}

			yield return new WaitForSeconds(1f);
		}
	}
	/// <summary>
	/// Samples the player every fixedDeltaTime in scaled time into list, and keeps sampling during
	/// a replay, so the buffer then fills with the replayed motion.
	/// </summary>
	IEnumerator RollUp()
	{
		yield return new WaitForSeconds(1f);
		player=GameObject.FindWithTag("player");
		playerTransform=player.transform;
		playerRigidbody=player.GetComponent<Rigidbody>();
		playerAnimator=player.GetComponent<Animator>();
		pointer=GameObject.FindWithTag("pointer");
		// cams needs at least two slots from the Inspector; in the free-ride scenes the whole
		// array is replaced by every object tagged slowcams.
		cams[0]=GameObject.FindWithTag("slowcam1");
		cams[1]=GameObject.FindWithTag("slowcam2");
		if(SceneManager.GetActiveScene().name=="112Free Rider day" || SceneManager.GetActiveScene().name=="111Free Rider open day")
		{
			cams=GameObject.FindGameObjectsWithTag("slowcams");
		}
		// Every replay camera starts off; each replay turns on the one it uses.
		foreach(GameObject g in cams)
		{
			g.SetActive(false);
		}
		while(true)
		{
				PlayerInfo info=new PlayerInfo();
				info.playerPosition=playerTransform.position;
				info.playerRotation=playerTransform.localEulerAngles;
				info.playerVelocity=playerRigidbody.velocity;
				info.stateTime=Time.fixedDeltaTime;
				info.trigger=false;
				// jump is consumed here, so one request marks exactly one frame.
				if(jump==true)
				{
					info.trigger=true;
					jump=false;
				}
				list.Add(info);

			// Trimming after adding caps the buffer at 49 frames for horsesfreerider and 59
			// otherwise: the add that makes 60 drops the oldest.
			if(this.gameObject.name=="horsesfreerider")
			{
				if(list.Count==50)
				{
					list.RemoveAt(0);
				}
			}
			else
			{
				if(list.Count==60)
				{
					list.RemoveAt(0);
				}
			}

			yield return new WaitForSeconds(Time.fixedDeltaTime);
		}
	}
	/// <summary>
	/// Caches each AI horse's transform and body, then records a frame for each of the nine slots
	/// per physics step. The lists grow together, so checking listAI[0] trims them all to at most
	/// 59 frames.
	/// </summary>
	IEnumerator AIRollUp()
	{
		for(int i=0;i<AI.Length;i++)
		{	
			AITransform[i]=AI[i].transform;
			AIRigidbody[i]=AI[i].GetComponent<Rigidbody>();
		}

		while(true)
		{
			for(int i=0;i<listAI.Length;i++)
			{
				PlayerInfo info=new PlayerInfo();
				info.playerPosition=AITransform[i].position;
				info.playerRotation=AITransform[i].localEulerAngles;
				info.playerVelocity=AIRigidbody[i].velocity;
				info.stateTime=Time.fixedDeltaTime;
				info.trigger=false;

				listAI[i].Add(info);
			}

			if(listAI[0].Count==60)
			{
				for(int i=0;i<listAI.Length;i++)
				{
					listAI[i].RemoveAt(0);
				}
			}

			yield return new WaitForSeconds(Time.fixedDeltaTime);

		}
		
	}
	
	// FOR SLOW MOTION REPLAY
	IEnumerator Replay()
	{
		// Copied before the wait, so frames added during the replay do not change what is played;
		// at least one frame must exist.
		PlayerInfo[] frames=list.ToArray();

		yield return new WaitForSeconds(0.5f);
		SlowMotion=true;
		Time.timeScale=0.5f;
		hud.SetActive(false);
		recPanel.SetActive(true);
		// Stored in the field so CallSlow can turn it back on if a new replay interrupts this one.
		mainCam=GameObject.FindWithTag("MainCamera");
		if(mainCam==null)
		{
			mainCam=GameObject.FindWithTag("MyCam");
		}

		if(mainCam!=null)
		{
			mainCam.SetActive(false);
		}

            cams[Random.Range(0, cams.Length)].SetActive(true);

			// Only the start position is restored; later frames set rotation and velocity and let
			// physics move the body.
			playerRigidbody.velocity=Vector3.zero;
			playerTransform.position=frames[0].playerPosition;

			for(int i=0;i<frames.Length;i++)
			{
				playerTransform.localEulerAngles = frames[i].playerRotation;
				playerRigidbody.velocity=frames[i].playerVelocity;

				// A recorded jump turns off the first two box colliders and plays the jump
				// animation. fun re-enables jumping 1.5 s later in scaled time.
				if(frames[i].trigger==true)
				{
					player.GetComponents<BoxCollider>()[0].enabled=false;
					player.GetComponents<BoxCollider>()[1].enabled=false;
					playerAnimator.SetTrigger("jump");
					Invoke("fun",1.5f);
				}

				// The halves add up to the recorded step in scaled time, so at timeScale 0.5 a
				// 0.02 s step lasts 0.04 s of real time; 59 frames then take 2.36 s.
				yield return new WaitForSeconds(frames[i].stateTime/2);
				yield return new WaitForSeconds(frames[i].stateTime/2);
			}

		SlowMotion=false;
		Time.timeScale=1f;
		if(mainCam!=null)
		{
			mainCam.SetActive(true);
		}
		foreach(GameObject g in cams)
		{
			g.SetActive(false);
		}
		hud.SetActive(true);
		recPanel.SetActive(false);
	}

	// FOR SLOW MOTION REPLAY with the AI horses
	IEnumerator Replay2()
	{
		// Plays the snapshots twice from frame 30 on, first through cams[1] and then cams[0], then
		// runs a whip-throw time ramp. The player buffer, and each AI buffer with a cached
		// transform, need at least 31 frames.
		PlayerInfo[] frames=list.ToArray();
		PlayerInfo[][] aiFrames=new PlayerInfo[listAI.Length][];

		for(int i=0;i<listAI.Length;i++)
		{
			aiFrames[i]=listAI[i].ToArray();
		}

		// Unlike Replay, the flag is set before the half-second wait.
		SlowMotion=true;

		yield return new WaitForSeconds(0.5f);
		Time.timeScale=0.5f;
		pointer.SetActive(false);
		hud.SetActive(false);

		// This local is separate from the mainCam field that CallSlow restores.
		GameObject mainCam=GameObject.FindWithTag("MainCamera");
		if(mainCam==null)
		{
			mainCam=GameObject.FindWithTag("MyCam");
		}

		if(mainCam!=null)
		{
			mainCam.SetActive(false);
		}


		cams[1].SetActive(true);

		// The body ends in break, so each pass runs once.
		while(true)
		{
			playerTransform.position=frames[30].playerPosition;
			for(int j=0;j<listAI.Length;j++)
			{
				// Null entries are AI horses whose transform was never cached; they are left where
				// they are.
				if(AITransform.Length>0)
				{
					if(AITransform[j]!=null)
					{
						AITransform[j].position=aiFrames[j][30].playerPosition;
					}
				}
			}


			for(int i=30;i<frames.Length;i++)
			{
				playerTransform.localEulerAngles = frames[i].playerRotation;
				playerRigidbody.velocity=frames[i].playerVelocity;

				for(int j=0;j<AI.Length;j++)
				{
					if(AITransform.Length>0)
					{
						if(AITransform[j]!=null)
						{
							AITransform[j].localEulerAngles = aiFrames[j][i].playerRotation;
							AIRigidbody[j].velocity=aiFrames[j][i].playerVelocity;
						}
					}
				}

				if(frames[i].trigger==true)
				{
					player.GetComponents<BoxCollider>()[0].enabled=false;
					player.GetComponents<BoxCollider>()[1].enabled=false;
					playerAnimator.SetTrigger("jump");
					Invoke("fun",1.5f);
				}

				yield return new WaitForSeconds(frames[i].stateTime/2);
				// Velocities are reapplied halfway through each step, overwriting whatever physics
				// did to them in the first half.
				playerRigidbody.velocity=frames[i].playerVelocity;

				for(int j=0;j<AI.Length;j++)
				{
					if(AITransform.Length>0)
					{
						if(AIRigidbody[j]!=null)
						{
							AIRigidbody[j].velocity=aiFrames[j][i].playerVelocity;
						}
					}
				}

				yield return new WaitForSeconds(frames[i].stateTime/2);

			}
			break;
		}

		cams[1].SetActive(false);
		cams[0].SetActive(true);

		while(true)
		{
			playerTransform.position=frames[30].playerPosition;
			for(int j=0;j<AI.Length;j++)
			{
				if(AITransform.Length>0)
				{
					if(AITransform[j]!=null)
					{
						AITransform[j].position=aiFrames[j][30].playerPosition;
					}
				}
			}
			
			for(int i=30;i<frames.Length;i++)
			{
				playerTransform.localEulerAngles = frames[i].playerRotation;
				playerRigidbody.velocity=frames[i].playerVelocity;
				
				for(int j=0;j<AI.Length;j++)
				{
					if(AITransform.Length>0)
					{
						if(AITransform[j]!=null)
						{
							AITransform[j].localEulerAngles = aiFrames[j][i].playerRotation;
							AIRigidbody[j].velocity=aiFrames[j][i].playerVelocity;
						}
					}
				}
				
				if(frames[i].trigger==true)
				{
					player.GetComponents<BoxCollider>()[0].enabled=false;
					player.GetComponents<BoxCollider>()[1].enabled=false;
					playerAnimator.SetTrigger("jump");
					Invoke("fun",1.5f);
				}
				
				yield return new WaitForSeconds(frames[i].stateTime/2);
				playerRigidbody.velocity=frames[i].playerVelocity;
				
				for(int j=0;j<AI.Length;j++)
				{
					if(AITransform.Length>0)
					{
						if(AITransform[j]!=null)
						{
							AIRigidbody[j].velocity=aiFrames[j][i].playerVelocity;
						}
					}
				}
				
				yield return new WaitForSeconds(frames[i].stateTime/2);
			}
			break;
		}

			// The whip throw plays at normal speed for 0.25 s, then time drops to 0.5 and eases
			// down by a growing step every 0.12 s.
			Time.timeScale=1f;
			playerAnimator.SetBool("WhipThrow",true);
			float step=0;
			yield return new WaitForSeconds(0.25f);
			Time.timeScale=0.5f;
			while(true)
			{
				Time.timeScale-=step;
				step+=0.05f;
				yield return new WaitForSeconds(0.12f);
				if(step==0.2f)
				break;
			}
			step=0;
			// The rise adds 0, then 0.2, then 0.4 over three 0.06 s waits; step then reaches 0.6,
			// over 0.5, and normal time is set outright.
			while(true)
			{
				Time.timeScale+=step;
				step+=0.2f;
				yield return new WaitForSeconds(0.06f);
				if(step>0.5f)
				break;
			}
			Time.timeScale=1f;
			playerAnimator.SetBool("WhipThrow",false);

			SpawnHorses.myhorse=true;
	}
	/// <summary>
	/// Invoked by name from the replays, so at timeScale 0.5 the 1.5 s delay is 3 s of real time.
	/// </summary>
	void fun()
	{
		player.SendMessage("enablejump");
	}

	/// <summary>
	/// Clears the flag and restarts by name, so a new trigger replaces a replay that is already
	/// running instead of running beside it. A replay under way has the main camera off, so it is
	/// turned back on for the new one to find.
	/// </summary>
	void CallSlow()
	{
		if(SlowMotion && mainCam!=null)
		{
			mainCam.SetActive(true);
		}
		SlowMotion=false;
		StopCoroutine("Replay");
		StartCoroutine("Replay");
	}

	/// <summary>
	/// Restarts Replay2 by name so a second call replaces a running one; unlike CallSlow, it turns
	/// no camera back on.
	/// </summary>
	void CallReplay2()
	{
		SlowMotion=false;
		StopCoroutine("Replay2");
		StartCoroutine("Replay2");
	}

	/// <summary>
	/// Position is only read to place a horse at a replay's start; rotation and velocity drive each
	/// step, stateTime is its length, and trigger marks a jump.
	/// </summary>
	class PlayerInfo
	{
		public Vector3 playerPosition;
		public Vector3 playerRotation;
		public Vector3 playerVelocity;
		public float stateTime;
		public bool trigger;
	}


    GameObject player;
    Transform playerTransform;
    Rigidbody playerRigidbody;
    Animator playerAnimator;


    /// <summary>
    /// Marks the next recorded frame as a jump; RollUp clears it.
    /// </summary>
    public static bool jump;
	/// <summary>
	/// Set true by the replays; Replay and both Call methods clear it.
	/// </summary>
	public static bool SlowMotion;


    public  GameObject[] cams;
	// The camera Replay turned off.
	GameObject mainCam;


	/// <summary>
	/// Player frames, oldest first, filled by RollUp.
	/// </summary>
	private List<PlayerInfo> list=new List<PlayerInfo>(100);
	private List<PlayerInfo>[] listAI;



	public GameObject hud;
	public GameObject recPanel;
	GameObject sidecam;
	GameObject pointer;


	[SerializeField]Image staminabar;
	/// <summary>
	/// Starts at 200 (full) and falls toward 0 as StaminaUpdate drains it.
	/// </summary>
	public static float stamina;
    /// <summary>
    /// Extra delay in seconds after the race starts before the bar moves.
    /// </summary>
    public static float staminaTime=1f;

	RectTransform staminaRect;
	public static Color32 staminaBarColor;
	/// <summary>
	/// AIRollUp and Replay2 index this and its cached arrays up to the nine listAI slots.
	/// </summary>
	[SerializeField]GameObject[] AI;
	
	Transform[] AITransform;
	Rigidbody[] AIRigidbody;
}
