/*
 * Shows a draggable, paged tutorial window over the game, with one image per page and a localized
 * text per page taken from a shared static table, and freezes the ball while the window is up.
 * Start fills the text table if it is still empty, sizes the window, and may open the first page.
 * Update and OnTriggerEnter can open the window later: after a pad has been placed (optionally
 * after enough jumps), or after the trigger has been entered enough times. Open and Close toggle
 * the ball's kinematic state, the "ShowPath" object and the PadMaker, and the Next button chains
 * Close and Open to step through pages. The static skip flag is shared by every instance, so
 * skipping one screen blocks Open on all of them until a level loads.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TutorialScreen : MonoBehaviour
{
	/// <summary>
	/// Indexed by page minus startPage, so images[0] belongs to page startPage and the image count
	/// sets how many pages show; for example, startPage 3 with two images shows texts 3 and 4.
	/// </summary>
	public Texture[]		images;
	public int				startPage = 0;
	public bool				openAutomatically = false;
	public bool				openOnPaddle = false;
	/// <summary>
	/// When false, Close leaves the ball kinematic unless the tutorial was skipped.
	/// </summary>
	public bool				releaseBall = true;
	/// <summary>
	/// With 0, the window opens on the first placed pad; a positive value also waits until the
	/// JumpPad's jumpCount reaches it.
	/// </summary>
	public int				openOnPaddleHitCount = 0;
	/// <summary>
	/// Decremented on each trigger entry while playing; Open is tried once it drops to zero or
	/// below, so 1 opens on the first entry.
	/// </summary>
	public int				triggerCount = 1;
	
	public GUISkin			gui;
	
	public GameObject[]		activateObjects;
	
	public GameObject		skipObject;	// A game object that is destroyed when this tutorial is skipped
	public Animation		skipAnimObject;	// An animation that plays when this tutorial is skipped
	
	/// <summary>
	/// Static, so the first instance to run Start fills it in the language active then, and all
	/// instances share it.
	/// </summary>
	static string[] texts;
	
	int			page;
	/// <summary>
	/// Set by Open and not cleared in this class, so the paddle and trigger routes open a screen at
	/// most once.
	/// </summary>
	bool		didShow = false;
	
	bool		open = false;
	Rect		windowRect;
	
	PadMaker	padMaker;
	JumpPad		pad;
	
	/// <summary>
	/// Cached statically as an object; the "as GameObject" tests treat a null or destroyed object
	/// as absent.
	/// </summary>
	public static object		showPath;
	
	public static bool skip = false;
	
	public void OnLevelWasLoaded ()
	{
		// Clears the shared skip flag so tutorials in a newly loaded level can open again.
		skip = false;
	}
	
	public IEnumerator Start ()
	{
		// Start runs as a coroutine; this wait delays the object lookups and the automatic Open
		// below by a tenth of a second.
		yield return new WaitForSeconds (0.1f);
		
		pad = (JumpPad)FindObjectOfType(typeof(JumpPad));

		
		page = startPage;
		
		if (texts == null) {
			// Eight entries, one per page number; a language value other than 0, 1 or 2 leaves
			// them all null.
			texts = new string[8];
	
			switch (GameManager.singleton.language)	{
				case (0):
					texts[0] = "Welcome To Somersault!\n\nIn Somersault your task is to help little Bally on his quest to rescue his friends from being held captive by an evil Villian.\n\nBally can fold himself into a perfectly round rolling ball:";
					texts[1] = "You can guide Bally using your paddle. When he touches down on the paddle, he will bounce away. The direction of his movement is controlled by the angle of the paddle."; 
					texts[2] = "You can place the paddle anywhere on the screen simply by clicking somewhere with the mouse and dragging a line with the cursor. Let go of the mouse button  when you want the paddle to stay in place where you put it.\n\nIf you start placing a new paddle, the old one will disappear - there can only be one paddle on the screen at any time. Try placing one now!";
					texts[3] = "Exactly!\n\nWhen you place the paddle, you adjust it's angle with the mouse. The direction into which Bally will bounce away will always be predicted by the rainbow shown on the screen."; 
					texts[4] = "The length of the paddle also affects the way Bally will bounce off: The longer the paddle, the more powerful it's impulse will be.\n\nA long paddle may send Bally flying away with a high speed, whereas a short paddle will only give him a slight nudge.\n\n Now try moving Bally around on the screen by  placing the paddle into his path of flight! Try to keep him moving up in the air without touching down onto the ground."; 
					texts[5] = "If Bally gets stuck on the ground, don't worry! He will jump back up into the air once he comes to a stop. You can also use the paddle like a showel to lift him up:"; 
					texts[6] = "Very Good!\n\nWe placed some rings on the screen for you. Collect these rings to collect points. Each ring is 5 points, plus the index count of the level you are in.";
					texts[7] = "15 Points!\n\nWhen you feel ready to start the game, play Bally into the basket to open the window. Head through the window to reach a place full of dangerous obstacles: The Kitchen! Avoid anything which could hurt the little guy.";
				break;
				
				case (1):
					texts[0] = "Willkommen zu Somersault! Ballys Freunde wurden vom bösen Shadow entführt und nun liegt es an dir Bally zu helfen seine Freunde zu befreien. Bally kann sich zu einem Ball zusammenrollen und mithilfe seines Boards durch die Welt springen.";
					texts[1] = "Du steuerst Bally mit Hife seines Boards. Wenn er auf diesem aufkommt prallt er davon ab und hüpft weiter. Wie er sich bewegt, hängt von der Länge des Boardes und dem Winkel in dem es zu Bally steht ab."; 
					texts[2] = "Du kannst das Board überall auf dem Bildschirm setzen, indem du einfach die linke Maustaste gedrückt hältst und gleichzeitig die Maus bewegst.  Lass die linke Maustaste wieder los um das Paddle fest zu platzieren. Wenn du ein neues Board aufziehst wird das vorherige verschwinden. Versuche es jetzt selber einmal ein Board zu platzieren.";
					texts[3] = "Super! Genau So! Versuch es nochmal und verändere den Winkel vom Board indem du die Maus hoch bzw. runter bewegst während du das Board aufziehst. Der Regenbogen zeigt dir immer die zukünftige Flugbahn von Bally an. Los geht's!"; 
					texts[4] = "Die Länge des Boards beeinflusst die Flugweite von Bally: Je länger der Balken um so weiter fliegt Bally. Ein kurzer Balken lässt ihn nur ein wenig abprallen. Versuch es nun mit langen und kurzen Boards!"; 
					texts[5] = "Wenn Bally einmal am Boden liegt oder irgendwo festhängt, keine Panik! Bally springt nach einer Weile wieder von allein in die Luft. Du kannst Ihn aber auch mit Hilfe des Boards herausheben und wieder in die Luft befördern."; 
					texts[6] = "Sehr Gut! Versuche nun die Ringe, die gleich auftauchen einzusammeln. Jeder Ring gibt 5 Punkte + der Zahl der Levelnummer. Die Punkte stehen oben rechts. Los geht's!";
					texts[7] = "15 Punkte! Wenn du dich nun sicher fühlst mit der Steuerung, dann spiel Bally in den Basketballkorb um das Fenster rechts zu öffnen. Spiele Bally durch das Fenster um in die Küche zu gelangen. Dort wirst du auf viele Gefahren stoßen! Viel Spass und viel Glück bei deiner Suche und beim Entdecken der verschiedenen Welten! Los geht's!";
				break;
				
				case (2):
					texts[0] = "Bienvenue à\u00A0Somersault! Les amis de Bally ont été kidnappés par le vilain Shadow et maintenant c'est à\u00A0 toi d'aider Bally pour libérer ses amis. Bally peut se transformer en boule parfaite, qui roule et saute à travers son univers.";
					texts[1] = "Tu controles Bally à l'aide de sa planche. Si Bally tombe sur la planche il en rebondit et il est propulsé dans la direction indiquée. La direction dépend de l'angle de sa planche."; 
					texts[2] = "Tu peux placer la planche à n'importe quelle position de l'écran en cliquant ta souris et en tirant la ligne qui va former la planche. Si tu laches la souris la planche sera fixée. Si tu tires une nouvelle planche, l'ancienne disparaîtra. Essaye maintenant de placer ta premiere planche!";
					texts[3] = "Super! Exactement. Maintenant ré-essaie en changeant l'angle de la planche (en restant appuyé sur la souris). L'arc-en-ciel t'indiquera la nouvelle direction de Bally."; 
					texts[4] = "Si la planche est plus longue, Bally sautera plus loin et avancera à plus grande vitesse. Et si la planche est plus courte Bally rebondira moins loin et moins vite. Essaye maintenant de mieux controller Bally en tirant des planches longues et courtes."; 
					texts[5] = "Si Bally est tombé par terre ou si il est coincé, ne t'en fais pas. Il se mettra à sauter pour se libérer. Tu peux aussi essayer de tirer une planche qui pourra l'aider à se libérer."; 
					texts[6] = "Très bien. Essaye maintenant de collecter les anneaux. Chaque anneau vaut 5 points (plus le nombre du niveau dans lequel tu joues). Tes points sont affichés en-haut à droite.";
					texts[7] = "15 Points! Si tu te sens assez à l'aise pour commencer, essaye de propulser Bally dans le panier à basket pour ouvrir la fenètre de la cuisine à droite. Et attention: la cuisine est un endroit dangereux où Bally peut se faire mal, tu dois essayer de lui éviter le contact avec tout ce qui peut être douloureux.";
				break;
			}
		}
		// Centers a 440 by 545 window; on an 800 by 600 screen its corner lands at (180, 100).
		windowRect = new Rect(Screen.width/2 - 220, Screen.height/2 - 200, 440, 545);
		
		padMaker = (PadMaker)FindObjectOfType(typeof(PadMaker));
		
		if (openAutomatically && GameManager.singleton.isPlaying) Open();
	}
	
	public void OnGUI ()
	{
		// A negative depth draws this GUI above GUI with a higher depth.
		GUI.depth = -1;
				
		if (open) {
			GUI.skin = gui;
			// GUI.Window returns the rect as moved by DragWindow, so storing it keeps a drag
			// across frames.
			windowRect = GUI.Window (0, windowRect, DoMyWindow, string.Empty);
		
			
			// Input.mousePosition measures y from the bottom, so it is flipped into GUI
			// coordinates to draw the game cursor at the mouse.
			GUI.Box (new Rect(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 32, 32), GameManager.singleton.cursor);
		}
	}
	
	public void DoMyWindow (int windowID)
	{
		// Draws nothing once page has passed the last image.
		if (images.Length<=page-startPage) return;

		GUI.Label(new Rect(30,30,380,200),texts[page]);
		GUI.Label(new Rect(30,145,380,380),images[page-startPage]);
		
		// Setting skip before Close makes Close release the ball even when releaseBall is false,
		// and stops Open on every screen afterwards.
		if (GUI.Button (new Rect(220, 415, 100, 100), "Skip\nInstructions")) {
			audio.Play();
			if (skipObject) Destroy (skipObject);
			if (skipAnimObject) skipAnimObject.Play();
			skip = true;
			Close();
		}
		
		if (GUI.Button (new Rect(320, 415, 100, 100), "Next")) {
			audio.Play();
			// Close runs before page advances so it stops the movie of the page being left; Open
			// then starts the next page, or after the last image the window stays closed.
			Close();
			page = page + 1;
			
			if (images.Length>page-startPage) Open();
		}
		
		// Placed last, as Unity expects, so the buttons above receive clicks before the window
		// takes the drag.
		GUI.DragWindow ();
	}
	
	public void Update ()
	{
		// Paddle route: waits for a placed pad, and only while no window is open and this screen
		// has not shown yet.
		if (GameManager.singleton.isPlaying && openOnPaddle && open==false && didShow==false && padMaker && padMaker.didPlacePad) {
			if (openOnPaddleHitCount==0 || (pad && openOnPaddleHitCount<=pad.jumpCount))
				Open();
		}
		
		// While skip is set, the objects are re-activated every frame, so skipping any tutorial
		// turns on every screen's objects.
		if (skip) {
			if (activateObjects!=null && skip==true) {
				for (var i = 0; i<activateObjects.Length; i++) {
					if (activateObjects[i]) activateObjects[i].SetActiveRecursively( true );
				}
			} 
		}
	}
	
	public void Open ()
	{
		if (open==false && skip==false) {
			// Only a MovieTexture is started and set to loop; plain textures are simply drawn.
			if (images[page-startPage]) {
				if (images[page-startPage].GetType()==typeof(MovieTexture)) {
					((MovieTexture)images[page-startPage]).Play();
					((MovieTexture)images[page-startPage]).loop = true;
				} 
			}
					
			open = true;
			didShow = true;
			
			Ball ball = (Ball)FindObjectOfType(typeof(Ball));
			
			// Velocity is zeroed before the body turns kinematic, so the ball stays still while
			// the page is read.
			if (ball) if (ball.rigidbody.isKinematic==false)  {
				ball.rigidbody.velocity = Vector3.zero;
				ball.rigidbody.isKinematic = true;
			}
			
			// The lookup by name runs only while no ShowPath object is cached.
			if (!(showPath as GameObject)) showPath = GameObject.Find("ShowPath");
			if (showPath as GameObject) ((GameObject)showPath).active = false;
			
			// Activate objects
			if (activateObjects!=null) {
				for (var i = 0; i<activateObjects.Length; i++) {
					// Objects listed for this screen are turned on as soon as its window opens.
					activateObjects[i].SetActiveRecursively( true );
				}
			}
			
			// Pad placing is disabled while the window is up and re-enabled in Close.
			if (padMaker) padMaker.enabled = false;
		}
	}
	
	public void Close ()
	{
		// Stops the current page's movie, so it must run before page changes.
		if (images[page-startPage]) {
			if (images[page-startPage].GetType()==typeof(MovieTexture)) {
				((MovieTexture)images[page-startPage]).Stop();
			}
		}
		
		open = false;
		// skip forces the release, so a skipped tutorial does not leave the ball frozen.
		if (releaseBall || skip) {
			Ball ball = (Ball)FindObjectOfType(typeof(Ball));
			ball.rigidbody.isKinematic = false;
			
			if (showPath as GameObject) ((GameObject)showPath).active = true;
		}
		
		// Pad placing resumes even when the ball stays kinematic.
		if (padMaker) padMaker.enabled = true;
	}
	
	public void OnTriggerEnter ()
	{
		if (GameManager.singleton.isPlaying) {
			// Every entry counts while playing, including entries after the screen has shown;
			// didShow prevents a second opening.
			triggerCount--;
			if (triggerCount<=0 && didShow==false) Open();
		}
	}
}
