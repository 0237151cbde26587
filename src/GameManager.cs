/*
 * Runs one persistent game session: Awake picks graphics quality on first run, loads settings and
 * the score table and, if unregistered, opens the registration dialog. StartPlaying reloads the
 * scene. Each load then resets energy, counts the level's collectible coins and, after any camera
 * intro, spawns the ball. Pickups, damage and deaths change shared state here: lives per player,
 * energy, score, time scale and gravity. Deaths either reload the level or call EndGame, which
 * ranks the score into the table. OnGUI draws the pause and start screens for whichever state is
 * active.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameManager : MonoBehaviour {
	public GameObject[] ballPrefab;
	public GameObject ball;
	public int startLives = 1;
	/// <summary>
	/// Lives per player, indexed by curPlayer; slot 1 is used only when twoPlayers is set.
	/// </summary>
	public int[] numLives=new int[2];
	public int startEnergy = 3;
	public float damageSafetyTime = 1;
	public bool isPlaying = false;
	public bool isLoaded = false;
	public int energy;
	public int score;
	public bool stickyPaddle = false;
	public int levelCoins = 0;
	public int totalCoins = 0;
	public bool damageSafety = false;
	public float startTime = 0;
	public int curPlayer = 0;
    public int language = 0;
//gui
	public Texture guiWindow;
	public Texture guiScoreScreen;
	public Texture guiOptionsScreen;
	public Texture guiCreditsScreen;
	public GUISkin gui; 
	public GUISkin guiscreen;
	public GUISkin guilsel;
	public GUISkin guinon;
	private int levelOffset = 0;
	public Texture guiNew;
	public Texture guiHigh;
	public Texture guiOptions;
	public Texture guiExit;
	public Texture guiSelect;
	public Texture guiPrev;
	public Texture guiNext;
	public Texture guiDone;
	public Texture guiLocked;
	public Texture guiPaused;
	public Texture guiNag;
	public Texture guiBlack;
	public GameObject properCoin;
	
	
	GameObject padMaker;
    public Texture guiStartN;
    public Texture guiStartR;
    public Texture guiStartC;
    public Texture guiDownloadN;
    public Texture guiDownloadR;
    public Texture guiDownloadC;
	
	/// <summary>
	/// Ten entries, filled from PlayerPrefs in Awake; EndGame inserts new scores so the table stays
	/// in descending order.
	/// </summary>
	public HighScoreEntry[] scores = new HighScoreEntry[10];
	
	public LevelButton[] levelButtons;
	
	public Font guiFont;
	public Texture cursor;
	public bool musicEnable = true;
	public  GameObject endAnimation;
	/// <summary>
	/// Message passed to KillBall by the random per-frame kill in Update.
	/// </summary>
	private string pirateString = "ARRRRGH! I've been caught by Ninjas!";
	/// <summary>
	/// Incremented on every SpawnBall; CollectPickup compares against it so a timed gravity effect
	/// is not undone on a later ball.
	/// </summary>
	private int spawnCount = 0;
	/// <summary>
	/// Level each player restarts on after losing a ball.
	/// </summary>
	private int[] curLevel = new int[2];
	private bool twoPlayers= false;
	
	/// <summary>
	/// Starts ten seconds in the past so damageSafety is false from the first frame; at time 0,
	/// 0-(-10)=10 exceeds the default 1-second window.
	/// </summary>
	private float lastDamage = -10;
	public static GameManager singleton;
	
	private bool options=false;
	private bool levelchoose = false;
	
	private int scoreScreen = 0;
	
	private bool nagScreen = false;
	private bool pauseScreen = false;
	
	private int creditsScreen = 0;
	
	private Vector2 scrollPosition = Vector2.zero;
	
	private int numMaxCoins = 0;
	
	private int curLevelLoaded = -1;
	
	private Rect windowRect;
	
	private bool levelBlock = false;
	
	private string scoreName = string.Empty;

	
	/// <summary>
	/// Time scale captured in Awake; KillBall and Abort restore it, and SlowMo scales from it, so
	/// slow-motion never compounds.
	/// </summary>
	private float oldTimeScale = 0;
	/// <summary>
	/// Time scale in force when pausing, so Continue returns to it, e.g. 0.4 during slow-motion,
	/// rather than to normal speed.
	/// </summary>
	private float pauseTimeScale = 0;
	

	private int rank = -1;
	
	private int unlocked = 1;
	
	private bool enterCode = false;
	private bool codeEntered = false;
	
	private bool registrationWindow = false;
	private string registrationName = string.Empty;
	private string registrationCode = string.Empty;
	/// <summary>
	/// Frame counter: 0 is idle; from 1 Update shows the cursor and counts up, then calls
	/// RegisterNow when it reaches 5.
	/// </summary>
	private int doRegister = 0;
	
	
	/// <summary>
	/// Time the registration window opened; starts the five-second "Not Yet" cooldown.
	/// </summary>
	private float nagTime = 0;
	
	/// <summary>
	/// Undoes the global effects of the SlowMo and gravity pickups; called on quit and whenever a
	/// ball dies.
	/// </summary>
	public void ResetEnvironment(){
		
		Time.timeScale = 1;
		Physics.gravity = new Vector3(0,-9.81f,0);
	}
	public void OnApplicationQuit(){
		ResetEnvironment();
	}

	
	/// <summary>
	/// Awake starts this once for the first scene, and it also runs on each later load. The energy
	/// reset happens for every instance, but only the singleton goes on. Example: level 12 gives
	/// 4+1+1=6 energy.
	/// </summary>
	public IEnumerator OnLevelWasLoaded(){
		if(FindObjectOfType(typeof(BlurEffect))) (FindObjectOfType(typeof(BlurEffect)) as BlurEffect).enabled = !isPlaying;
		if(padMaker) padMaker.active = true;
		
		
		startEnergy = 4;
		stickyPaddle = false;
		if(Application.loadedLevel>=6)
			startEnergy++;
		if(Application.loadedLevel>=12)
			startEnergy++;
		levelCoins = 0;
		// A manager that is not the singleton stops here, so coin counting and spawning happen
		// once per load.
		if(singleton != this)
			yield break;
		numMaxCoins = 0;
		// Plain coin pickups are swapped for properCoin and counted; BonBons add one each,
		// SuperCoins their numPickups, and a tutorial screen three. FinishLevel compares
		// levelCoins against this total.
		foreach(Pickup p in FindObjectsOfType(typeof(Pickup))){
			if(p.pickupType == PickupType.Coin) {
				Instantiate(properCoin,p.transform.position,p.transform.rotation);
				Destroy(p.gameObject);
				numMaxCoins ++;
			}
		}
		foreach(BonBon b in FindObjectsOfType(typeof(BonBon))){
			numMaxCoins++;
		}
		foreach(SuperCoin s in FindObjectsOfType(typeof(SuperCoin))){
			numMaxCoins += s.numPickups;
		}
		if(FindObjectOfType(typeof(TutorialScreen))) numMaxCoins += 3;
		// Taken before the camera wait so the spawn decision reflects the state at load time.
		bool wasPlaying = isPlaying;
		// The camera intro plays only when a different level loads; reloading the same level after
		// a death skips it.
		if(curLevelLoaded != Application.loadedLevel){
			curLevelLoaded = Application.loadedLevel;
			if(Camera.main.animation){
				if(Camera.main.animation.wrapMode == WrapMode.Default || !isPlaying) 
					Camera.main.animation.Play();
				// Spawning waits for the full clip so the ball appears after the intro.
				yield return new WaitForSeconds(Camera.main.animation.clip.length);
			}
		}
		if(wasPlaying)
			SpawnBall ();
		isLoaded = true;
	}
	/// <summary>
	/// Thirty steps of 0.03 seconds (about 0.9 s) lower volume from 1 toward 0.3; the last step
	/// gives about 0.32, then it is set to exactly 0.3.
	/// </summary>
	public IEnumerator FadeVolume(AudioSource a){
		for(int i=0;i<30;i++){
			if(a) a.volume = 1-0.7f*(i/30f);
			yield return new WaitForSeconds(0.03f);
		}
		if(a) a.volume=0.3f;
	}
	/// <summary>
	/// Stops every audio source except the one on the main camera, which is faded instead. It then
	/// ranks the score and shows the score screen.
	/// </summary>
	public void EndGame(){
		
	
		
		foreach(AudioSource a in FindObjectsOfType(typeof(AudioSource))){
				if(a.transform != Camera.main.transform){
					a.Stop();
				} else
					StartCoroutine(FadeVolume(a));
			}
		rank = GetRank();

		scoreScreen = 1;
		
		isPlaying = false;
		if(FindObjectOfType(typeof(BlurEffect))) (FindObjectOfType(typeof(BlurEffect)) as BlurEffect).enabled = true;
		
		// Rows from rank down are pushed one slot; e.g. rank 3 moves rows 3..8 to 4..9 and drops
		// old row 9. The new row starts with an empty name.
		if(rank>-1){
			for(int i=9;i>rank;i--){
				scores[i].name = scores[i-1].name;
				scores[i].score = scores[i-1].score;
			}
			scores[rank].name = string.Empty;
			scores[rank].score = score;
		}
	}
	public void Update(){
		// While a registration is pending, the normal input handling below is skipped entirely.
		if(doRegister>0){
			if(doRegister == 5){
				RegistrationManager.RegisterNow();
				doRegister = 0;
			} else {
				Screen.showCursor = true;
				doRegister++;
			}
		} else {
			Screen.showCursor = false;
			// True for damageSafetyTime seconds after the last hit; HurtBall ignores hits during
			// that window.
			damageSafety = (Time.time-lastDamage > damageSafetyTime)?false:true;
			if(Input.GetKeyDown("escape")||Input.GetKeyDown("p")){
				if(isPlaying){
					// On the last scene, pausing ends the game instead.
					if(Application.loadedLevel < Application.levelCount-1){
						windowRect = new Rect(Screen.width/2-210,Screen.height/2-200,420,300);
						pauseScreen  = true;
						// Only a positive scale is saved, so pressing pause again while paused
						// does not store zero.
						if(Time.timeScale > 0) pauseTimeScale = Time.timeScale;
						Time.timeScale = 0;
					} else {
						EndGame();
					}
				}
			}
			if(isPlaying){
				// When unregistered and past scene 4, each playing frame has a 0.02% chance of
				// killing the ball.
				if(Random.value <= 0.0002f && !RegistrationManager.IsRegisteredB() && Application.loadedLevel > 4){
					StartCoroutine(KillBall(pirateString));
				}
			}
		}
	}
	
	/// <summary>
	/// Pulls the camera back along the spawn point's forward axis from 10 to 25 units in 50 steps
	/// of 0.03 s, changing only z. Example: step 25 gives 10+25/50*15=17.5 units. The path display
	/// is hidden until step 20.
	/// </summary>
	public IEnumerator ZoomOutCamera(Transform spawnPosition){
		ShowPath path = FindObjectOfType(typeof(ShowPath)) as ShowPath;
		if(path) path.enabled = false;
		GameObject.Find("mainchar_ani").animation.Play("roll");
		yield return new WaitForSeconds(0.5f);
		for(int i=0;i<50;i++){
			float disp = 10+i/50f*15;
			float f = (spawnPosition.position - spawnPosition.forward * disp).z;
			Vector3 v = Camera.main.transform.position;
			v.z = f;
			Camera.main.transform.position = v;
			yield return new WaitForSeconds(0.03f);
			if(i==20 && path) path.enabled = true;
		}
		
		// The loop's last step reaches 10+49/50*15=24.7, so the final position is set to exactly
		// 25 here.
		float d = (spawnPosition.position - spawnPosition.forward * 25).z;
		Vector3 u = Camera.main.transform.position;
		u.z = d;
		Camera.main.transform.position = u;
	}
	public void SpawnBall(){
		// A life is spent on spawning, so with startLives 1 the count is already 0 and the next
		// death ends the game unless a 1-UP was collected.
		numLives[curPlayer]--;
		spawnCount++;
		Transform spawnPosition = GameObject.Find("SpawnPosition").transform;
		ball = Instantiate(ballPrefab[curPlayer],spawnPosition.position,spawnPosition.rotation) as GameObject;
		ball.transform.Rotate(0,180,0);
		// Without a camera animation, the camera starts close and ZoomOutCamera pulls it back;
		// otherwise it is placed at the 25-unit distance straight away.
		if(Camera.main.animation == null){
			Camera.main.transform.position = spawnPosition.position - spawnPosition.forward * 10;
			StartCoroutine(ZoomOutCamera(spawnPosition));
		} else {
			Camera.main.transform.position = spawnPosition.position - spawnPosition.forward * 25;
		}
		energy = startEnergy;
		stickyPaddle = false;
		if(FindObjectOfType(typeof(ShowPath))!=null) (FindObjectOfType(typeof(ShowPath)) as ShowPath).follow = ball;
		// Language 0 is English, 1 German and 2 French; any other value shows no greeting.
		switch(singleton.language){
		case 0:
			(ball.GetComponent(typeof(Ball))as Ball).Say("Let's Go!");
			break;
		case 1:
			(ball.GetComponent(typeof(Ball))as Ball).Say("Los geht's!");
			break;
		case 2:
			(ball.GetComponent(typeof(Ball))as Ball).Say("Allez! On y va!");
			break;
		}
		GameObject ballLight = GameObject.Find("BallLight");
		if(ballLight){
			// The light is parented to the ball's centre; if it casts shadows, the ball's own
			// renderers stop casting them.
			ballLight.transform.parent = ball.transform;
			ballLight.transform.localPosition = Vector3.zero;
			if(ballLight.light.shadows!=LightShadows.None){
				foreach(Renderer r in ball.GetComponentsInChildren(typeof(Renderer))){
					r.castShadows = false;
				}
			}
		}
		startTime = Time.time;
	}
	
	/// <summary>
	/// Restores time and gravity, detaches the light so it survives the ball's destruction, and
	/// records the level to restart. It may then hand the turn to the other player. After two
	/// seconds it reloads that player's level or ends the game.
	/// </summary>
	public IEnumerator KillBall(string message){
		Time.timeScale = oldTimeScale;
		GameObject ballLight = GameObject.Find("BallLight");
		if(ballLight)
			ballLight.transform.parent = null;
		(ball.GetComponent(typeof(Ball))as Ball).Say(message,2);
		ResetEnvironment();
       	Destroy(ball,0.05f);
       	curLevel[curPlayer] = Application.loadedLevel;
       	// Players alternate only when the other one still has lives; otherwise the current player
       	// goes on.
       	if(twoPlayers)
			if(numLives[(curPlayer + 1) % 2]>0)
				curPlayer = (curPlayer + 1) % 2;
		yield return new WaitForSeconds(2);
		if(numLives[curPlayer]>0)
			Application.LoadLevel(curLevel[curPlayer]);
		else
			EndGame();
	}
	
	/// <summary>
	/// Localized wrapper around the coroutine above.
	/// </summary>
	public void KillBall(){
		switch(singleton.language){
		case 0:
			StartCoroutine(KillBall("Oh, No!!!"));
			break;
		case 1:
			StartCoroutine(KillBall("Ohhh Nein!"));
			break;
		case 2:
			StartCoroutine(KillBall("Oh noooon"));
			break;
		}
	}
	/// <summary>
	/// Hits inside the safety window are ignored. Energy 1 drops to 0 and kills the ball.
	/// </summary>
	public void HurtBall(){
		if(!damageSafety){
			lastDamage = Time.time;
			damageSafety = true;
			energy--;
			if(energy<=0)
				KillBall();
			(ball.GetComponent(typeof(Ball))as Ball).Hurt();
		}
	}
	
	/// <summary>
	/// Attaches the end animation to the camera and removes the camera's BallFollow. With a ball it
	/// reports coins and ends after 0.1 s; without one it waits three seconds.
	/// </summary>
	public IEnumerator FinishLevel(){
		stickyPaddle = false;
		GameObject animation = Instantiate(endAnimation) as GameObject;
		animation.transform.parent = Camera.main.transform;
		animation.transform.localPosition = Vector3.zero;
		animation.transform.localRotation = Quaternion.identity;
		Destroy((Camera.main.GetComponent(typeof(BallFollow)) as BallFollow));
		if(ball){
			if(levelCoins!=numMaxCoins){
				switch(singleton.language){
				case 0:
					(ball.GetComponent(typeof(Ball))as Ball).Say("Yippieh!\n" + levelCoins + " of " + numMaxCoins + "\ncoins collected.");
					break;
				case 1:
					(ball.GetComponent(typeof(Ball))as Ball).Say("Juchuuu!\n" + levelCoins + " von " + numMaxCoins + "\nRingen eingesammelt!");
					break;
				case 2:
					(ball.GetComponent(typeof(Ball))as Ball).Say("Youpie,\n" + levelCoins + " sur " + numMaxCoins + "\n médailles collectionnées.");
					break;
				}
			} else {
				(ball.GetComponent(typeof(Ball))as Ball).Say("Yippieh!\nPerfect Score!\n100 coins awarded!\n");
				// Perfect bonus equals 100 times the per-coin value; e.g. scene 3 gives
				// 100*(5+3-1)=700.
				score += 100*(5+Application.loadedLevel-1);
			}
			yield return new WaitForSeconds(0.1f);
		} else {
			yield return new WaitForSeconds(3);
		}
		EndGame ();
	}
	public IEnumerator CollectPickup(PickupType pickupType){
		// Snapshot of the spawn count; the timed gravity cases restore gravity only if no respawn
		// happened during the wait.
		int curSpawn = spawnCount;
		switch(pickupType){
			case PickupType.Live: 
				numLives[curPlayer]++;
				(ball.GetComponent(typeof(Ball))as Ball).Say("1-UP!");
				break;
			
			case PickupType.Energy:
				// Energy refills are capped at the current maximum, startEnergy.
				energy++;
				if(energy > startEnergy)
					energy = startEnergy;
				(ball.GetComponent(typeof(Ball))as Ball).Say("1-UP!");
				break;
			
			case PickupType.SlowMo:
				(ball.GetComponent(typeof(Ball))as Ball).Say("Bullet Time!");
				// Computed from oldTimeScale, so repeated SlowMo pickups stay at 0.4 times normal
				// speed.
				Time.timeScale = oldTimeScale*0.4f;
				break;
			
			case PickupType.LowGrav:
				(ball.GetComponent(typeof(Ball))as Ball).Say("Low Gravity!");
				// The gravity in force before the pickup is kept and restored after the timer;
				// after a death, ResetEnvironment has already reset gravity.
				Vector3 g = Physics.gravity;
				Physics.gravity = g*0.3f;
				yield return new WaitForSeconds(15);
				if(curSpawn == spawnCount){
					Physics.gravity = g;
					(ball.GetComponent(typeof(Ball))as Ball).Say("Normality\nrestored.");
				}
				break;

			case PickupType.HighGrav:
				(ball.GetComponent(typeof(Ball))as Ball).Say("Jupiter Gravity!");
				g = Physics.gravity;
				Physics.gravity = g*3;
				yield return new WaitForSeconds(9);
				if(curSpawn == spawnCount){
					Physics.gravity = g;
					(ball.GetComponent(typeof(Ball))as Ball).Say("Normality\nrestored.");
				}
				break;
			
			case PickupType.Stick:
				(ball.GetComponent(typeof(Ball))as Ball).Say("Sticky Paddle!");
				stickyPaddle = true;
				break;
			
			case PickupType.Larger:
				(ball.GetComponent(typeof(Ball))as Ball).Say("Some Pills make you larger");
				// The size before the pickup is restored after 15 seconds.
				Vector3 scale = ball.transform.localScale;
				ball.transform.localScale *= 2;
			   	yield return new WaitForSeconds(15);
				ball.transform.localScale = scale;
				break;
			
			case PickupType.Smaller:
				(ball.GetComponent(typeof(Ball))as Ball).Say("MicroBall");
				scale = ball.transform.localScale;
				ball.transform.localScale *= 0.5f;
			   	yield return new WaitForSeconds(15);
				ball.transform.localScale = scale;
				break;
			
			case PickupType.ShowPath:
				(ball.GetComponent(typeof(Ball))as Ball).Say("See Ahead");
				(FindObjectOfType(typeof(ShowPath)) as ShowPath).follow = ball;
				break;
			case PickupType.NewMaxEnergy:
				(ball.GetComponent(typeof(Ball))as Ball).Say("Max Energy Expanded");
				// Raises the cap and refills to it, so later Energy pickups cap at the new value.
				startEnergy++;
				energy = startEnergy;
				break;
			case PickupType.Coin:
				// Each coin is worth 5+scene-1 points; scene 1 gives 5, scene 10 gives 14.
				score += 5+Application.loadedLevel-1;
				levelCoins++;
				totalCoins ++;
				// Every 100 coins across the game add one energy, capped, and the counter
				// restarts.
				if(totalCoins>=100) {
					energy++;
					if(energy > startEnergy)
						energy = startEnergy;
					(ball.GetComponent(typeof(Ball))as Ball).Say("100 Coins!\n1-UP!");
					totalCoins=0;
				}
				break;
		}
	}
	
	/// <summary>
	/// Returns the first slot whose score is strictly lower, so a tie ranks below existing equal
	/// scores. Example: [50,40,40,30,…] with 40 returns 3. Returns -1 when not above slot 9.
	/// </summary>
	public int GetRank(){
		for(int i=0;i<10;i++){
			if(scores[i].score < score) return i;	
		}
		return -1;
	}
	
	/// <summary>
	/// Draws a draggable window with three stages chosen by enterCode and codeEntered: the offer,
	/// the name and code form, and the result message. "Register in-game" hands off to Update
	/// through doRegister.
	/// </summary>
	public void DoRegistrationWindow(int windowID){
		if(!enterCode){
			GUI.Label (new Rect(30,30,470,200), "Your Copy of Somersault is not Registered!");
			GUI.Label (new Rect(30,60,470,200), "Registering Somersault will let you access all 21 levels of the game, " +
				"and it costs only US$19. You can register right within the game, so you will " +
				"have all levels unlocked within 3 minutes. Just click \"Register in-game\" to " +
				"use instant-activation with a credit card. Or click \"Register via WWW\" to " +
				"purchase a registration code online using any of various payment methods. " +
				"Click \"Enter Code\" if you have already purchased a registration code and wish " +
				"to activate the game.");
			if(GUI.Button(new Rect(400,160,100,100),"Register\nin-game")){
				GetComponent<AudioSource>().Play();
				doRegister = 1;
				Screen.showCursor = true;
				enterCode = false;
				codeEntered = false;
				registrationWindow = false;
			}
			
			// Five seconds from nagTime; the label truncates the remainder, e.g. 3.7 shows "3".
			float cooldown = 5-(Time.time-nagTime);
			if(cooldown>0){
				GUI.enabled = false;
				int countdown;
				countdown = (int)cooldown;
				GUI.Button(new Rect(20,160,100,100),"Not Yet\n" + countdown);
				GUI.enabled = true;
			} else if(GUI.Button(new Rect(20,160,100,100),"Not Yet")){
				GetComponent<AudioSource>().Play();
				registrationWindow = false;
			}
			if(GUI.Button(new Rect(200,160,100,100),"Enter Code")){
				GetComponent<AudioSource>().Play();
				enterCode = true;
			}
			// Opens the store page for the current language, then quits.
			if(GUI.Button(new Rect(300,160,100,100),"Register\nvia WWW")){
				GetComponent<AudioSource>().Play();
				switch(language){
				case 0:
					Application.OpenURL("http://store.kagi.com/cgi-bin/store.cgi?storeID=YOUR_STORE_ID&page=&lang=en");
				break;
				case 1:
					Application.OpenURL("http://store.kagi.com/cgi-bin/store.cgi?storeID=YOUR_STORE_ID&page=&lang=de");
				break;
				case 2:
					Application.OpenURL("http://store.kagi.com/cgi-bin/store.cgi?storeID=YOUR_STORE_ID&page=&lang=fr");
				break;
				}
				Application.Quit();
			}
		} else if(!codeEntered){
			GUI.Label (new Rect(30,30,370,200), "Enter your name and Registration Code exactly as you received them in your confirmation email.");
			GUI.Label (new Rect(30,100,100,30), "Name:");
			GUI.Label (new Rect(30,150,100,30), "Code:");
			
			registrationName = GUI.TextField(new Rect(130,100,250,30),registrationName);
			registrationCode = GUI.TextField(new Rect(130,150,250,30),registrationCode);
			
			if(GUI.Button(new Rect(280,160,100,100),"Enter.")){
				GetComponent<AudioSource>().Play();
				RegistrationManager.EnterCode(registrationName,registrationCode);
				codeEntered = true;
			}
		} else {
			if(RegistrationManager.IsRegisteredA()){
				GUI.Label (new Rect(30,30,370,200), "Thanks for registering Somersault. The complete game is now unlocked. Have fun!");
			} else {
				GUI.Label (new Rect(30,30,370,200), "Sorry, the registration info you entered was not valid. Please check that you entered it exactly as received in your confirmation email!");
			}
			if(GUI.Button(new Rect(280,160,100,100),"OK")){
				GetComponent<AudioSource>().Play();
				enterCode = false;
				codeEntered = false;
				registrationWindow = false;
			}
		}
		// Window contents use window-local coordinates, so the cursor is offset by the window
		// origin. Y is flipped because mouse input counts from the bottom.
		GUI.DrawTexture(new Rect(Input.mousePosition.x-windowRect.x,Screen.height-Input.mousePosition.y-windowRect.y,32,32),cursor);
		GUI.DragWindow();
	}
	/// <summary>
	/// Moves levelOffset by seven steps of sign, 0.02 s apart; levelBlock is true while this runs.
	/// </summary>
	public IEnumerator ShiftLevels(int sign){
		levelBlock = true;
		for(int i=0;i<7;i++){
			yield return new WaitForSeconds(0.02f);
			levelOffset += sign;
		}
		levelBlock = false;
	}
//gui	
	public void OnGUI(){
		// The pause screen scales with height: f=h/1700, so at 850 pixels the 1024-unit texture
		// draws at 512.
		GUI.skin = gui;
		int w = Screen.width;
		int h = Screen.height;
		if(pauseScreen){
			string label = null;
			int x = w/2;
			int y = h/2;
			float f = h/1700f;
			GUI.DrawTexture(new Rect(x-512*f,y-512*f,1024*f,1024*f),guiPaused);
			switch(singleton.language){
			case 0:
				label = "Continue";
				break;
			case 1:
				label = "Fortsetzen";
				break;
			case 2:
				label = "Continuer";
				break;
			}

			if(GUI.Button(new Rect(x-325*f,y,300*f,300*f),label) || Input.GetKeyDown("return")){
				GetComponent<AudioSource>().Play();
				pauseScreen = false;
				Time.timeScale = pauseTimeScale;
			}
			switch(singleton.language){
			case 0:
				label = "Abort";
				break;
			case 1:
				label = "Abbrechen";
				break;
			case 2:
				label = "Abandonner";
				break;
			}
			if(GUI.Button(new Rect(x+25*f,y,300*f,300*f),label)){
				GetComponent<AudioSource>().Play();
				pauseScreen = false;
				switch(language){
				case 0:
					StartCoroutine(KillBall("Aborted."));
					break;
				case 1:
					StartCoroutine(KillBall("Abgebrochen."));
					break;
				case 2:
					StartCoroutine(KillBall("Interrompue."));
					break;
				}
				Time.timeScale = oldTimeScale;
			}
		} else if(!isPlaying) {
			// Both start-screen buttons share the skin's button style, so its backgrounds are
			// swapped before drawing each one.
			gui.button.normal.background = guiStartN as Texture2D;
			gui.button.hover.background = guiStartR as Texture2D;
			gui.button.active.background = guiStartC as Texture2D;
			 if(GUI.Button(new Rect(Screen.width-250, Screen.height-210, 240, 95),"")){
			 	GetComponent<AudioSource>().Play();
			 	twoPlayers = false;
			 	StartPlaying();
			 }
			gui.button.normal.background = guiDownloadN as Texture2D;
			gui.button.hover.background = guiDownloadR as Texture2D;
			gui.button.active.background = guiDownloadC as Texture2D;
			 if(GUI.Button(new Rect(Screen.width-250, Screen.height-105, 240, 95),"")){
			 	GetComponent<AudioSource>().Play();
			 	Application.OpenURL("http://www.download-site.example/download.html");
			 }
		}
		if(registrationWindow)
			windowRect = GUI.Window(1, windowRect, DoRegistrationWindow, string.Empty);
		// Drawn last so the cursor is on top of every screen.
		GUI.DrawTexture(new Rect(Input.mousePosition.x,Screen.height-Input.mousePosition.y,32,32),cursor);
	}
	public void Start(){
		// Held so OnLevelWasLoaded can reactivate this object after each load.
		padMaker = (FindObjectOfType(typeof(PadMaker)) as PadMaker).gameObject;
	}
	/// <summary>
	/// Registers as the singleton and survives scene loads. On first run, quality follows graphics
	/// memory, halved for Intel; e.g. 192 MB on Intel counts as 96 and gives Simple.
	/// </summary>
	public void Awake(){
		singleton = this;
		DontDestroyOnLoad(this);
		if(PlayerPrefs.GetInt("firstRun",1) == 1){
			int mem = SystemInfo.graphicsMemorySize;
		
			if(SystemInfo.graphicsDeviceVendor.ToLower().Contains("intel"))
				mem = mem/2;
			if(mem < 64)
				QualitySettings.currentLevel = QualityLevel.Fastest;
			else if(mem < 128)
				QualitySettings.currentLevel = QualityLevel.Simple;
			else if(mem < 256)
				QualitySettings.currentLevel = QualityLevel.Beautiful;
			else
				QualitySettings.currentLevel = QualityLevel.Fantastic;
			PlayerPrefs.SetInt("firstRun",0);
		}
        language = SomersaultPlugin.GetLanguage(); 
		musicEnable = PlayerPrefs.GetInt("musicEnable",1) == 1;
		AudioListener.volume = PlayerPrefs.GetFloat("volume",1);
		for(int i=0;i<10;i++){
			// Missing table entries default to "Nobody" with 0.
			scores[i].name = PlayerPrefs.GetString("names"+i,"Nobody");
			scores[i].score = PlayerPrefs.GetInt("scores"+i,0);
		}
		
		oldTimeScale = Time.timeScale;
		unlocked = PlayerPrefs.GetInt("unlocked",1);
		RegistrationManager.Load();
		// The registration window opens at startup whenever registration is not confirmed.
		if(!RegistrationManager.IsRegisteredA()){
			nagTime = Time.time;
				registrationWindow = true;
			windowRect = new Rect(Screen.width/2-210,Screen.height/2-200,520,280);
		}
		StartCoroutine(OnLevelWasLoaded());
	}
	
	
	/// <summary>
	/// Resets the session and reloads the current scene. Lives and restart levels are set after the
	/// call but before the load takes effect. OnLevelWasLoaded then sees isPlaying and spawns the
	/// ball.
	/// </summary>
	public void StartPlaying(){
		score = 0;
		totalCoins = 0;
		curPlayer = 0;
		isPlaying = true;
		if(FindObjectOfType(typeof(BlurEffect))) (FindObjectOfType(typeof(BlurEffect)) as BlurEffect).enabled = false;
		isLoaded = false;
		Application.LoadLevel(Application.loadedLevel);
		numLives[0]=startLives;
		numLives[1]=startLives;
		curLevel[0]=Application.loadedLevel;
		curLevel[1]=Application.loadedLevel;
	}
	
	public void Main(){
	}
}
