/*
 * Runs the game's screens and countdown from OnGUI, sharing state with the player, asteroid and
 * populator scripts through its public fields. Three clicks walk through the splash screens and
 * start play. While playing, each repaint takes the frame time off TimeLeft, which asteroid hits
 * and rescues raise. Running out of time, or PlayerKilled, switches to the game over screen, where
 * a click on its button reloads level 0.
 */
using UnityEngine;

public class ScriptGUI : MonoBehaviour {

	//SCRIPT OBJECTS
	public bool PlayPressed;
	public float TimeLeft;
	public Transform Player;
	public Transform Populator;
	public Transform Splash;
	public Transform Splash2;
	public Transform Splash3;
	public Transform Gameovertex;
	public Transform Camera;
	public Texture Scoretex;
	public Texture Helptex;
	
	private int HelpCounter;
	public bool PlayerKilled;
	public bool GAMEOVER;
	public int Score;
	public int VictimsSaved;
	private float FinalScore;
	private Rect playbuttonrect; //For the Splash Screen
	private Rect playbuttonrect2; //For Game Over Screen
	private bool FirstSplash;
	private bool SecondSplash;
	private bool CheckSplash;
	private bool PlayHelp;
	private AudioSource source;
	private bool timealmostcalled;
	private bool GameOverCalled;
	public TextMesh SCORE;
	public TextMesh TIME;
	public TextMesh SAVED;
	public AudioClip ButtonPress;
	public AudioClip MenuMusic;
	public AudioClip MainMusic;
	public AudioClip FastMusic;
	public AudioClip TimesAlmostUp;
	
	// Use this for initialization
	void Start () {
		GameOverCalled = false;
		timealmostcalled = false;
		audio.PlayOneShot(MenuMusic);
		PlayHelp = false;
		CheckSplash = true;
		PlayerKilled = false;
		PlayPressed = false;
		GAMEOVER = false;
		FirstSplash = false;
		SecondSplash = false;
		Score = 0;
		HelpCounter = 0;
		VictimsSaved = 0;
		// Countdown in seconds; reaching 0 ends the game.
		TimeLeft = 200.0f;
		//Button Dimensions
		playbuttonrect = new Rect(Screen.width/3, Screen.height/1.65f, 275, 115);
		playbuttonrect2 = new Rect(Screen.width/3 + 25, Screen.height/1.65f - 50, 300, 80);
	}
	
	void OnGUI () {
		if(Player)
		{
		// The player object is destroyed when killed, so this check keeps the last PlayHelp value
		// after that.
		PlayHelp = Player.GetComponent<ScriptPlayer>().PlayHelp;
		}
		
		if (PlayPressed == false)
		{
			PlayHelp = false;
		}
		
		// HelpCounter advances on each OnGUI call, so with PlayHelp on, the hint is drawn from 30
		// until 60 and the counter then restarts, which makes it blink.
		HelpCounter = HelpCounter + 1;
		
		if (PlayHelp == true && HelpCounter >= 30)
		{
			if(HelpCounter >= 60)
			{
				HelpCounter = 0;	
			}
			GUI.Label(new Rect(900, Screen.height/3, 100, 150), Helptex);
		}

		if (PlayPressed == true && GAMEOVER == false && Event.current.type == EventType.Repaint)
		{
			// OnGUI can run several times per frame; only the frame's one repaint counts the frame's time.
			TimeLeft = TimeLeft - Time.deltaTime;
		}
		
		if (TimeLeft <= 0.0f){
			PlayerKilled = true;
			GAMEOVER = true;
		}
		else if (TimeLeft <= 100.0f && timealmostcalled == false)
		{
			audio.Stop();
			timealmostcalled = true;
			audio.PlayOneShot(TimesAlmostUp);
			audio.clip = FastMusic;
			audio.Play(132300);
		}
	
		if (GAMEOVER == true)
		{
			Vector3 GameOverpos = Camera.position + new Vector3(0, 0, 5);
			// OnGUI runs on every event while GAMEOVER holds, so GameOverCalled keeps the game
			// over object to a single instance.
			if (GameOverCalled == false)
			{
				Instantiate(Gameovertex, GameOverpos, Gameovertex.rotation);
			}
			GameOverCalled = true;
			// Each rescued victim doubles the score: 120 points with 3 victims saved gives 120 *
			// 2^3 = 960.
			FinalScore = Score * Mathf.Pow(2, VictimsSaved);
			GUI.Label (new Rect((Screen.width/3) + 85, (Screen.height/3) + 30, 150, 100), Scoretex); //Title and Score
			GUI.Label (new Rect((Screen.width/3) + 95, (Screen.height/3) + 40, 150, 100), "FINAL SCORE: " + FinalScore);
		}
		SCORE.text = "SCORE: " + Score;
		TIME.text = "TIMELEFT: " + (int)TimeLeft;
		SAVED.text = "VICTIMS SAVED: " + VictimsSaved;
				
		// Each click returns at once, so the same MouseDown event cannot also advance the next
		// splash step. Only the first click has to land on playbuttonrect.
		if (CheckSplash == true){
		if (FirstSplash == false && SecondSplash == false && PlayPressed == false &&
			Event.current.type == EventType.MouseDown && playbuttonrect.Contains(Event.current.mousePosition))
		{
			AudioSource.PlayClipAtPoint(ButtonPress, Camera.transform.position);
			FirstSplash = true;
			Destroy(Splash.gameObject);
			return;
		}
		else if (FirstSplash == true && SecondSplash == false && Event.current.type == EventType.MouseDown)
		{
			AudioSource.PlayClipAtPoint(ButtonPress, Camera.transform.position);
			SecondSplash = true;
			Destroy (Splash2.gameObject);
			return;
		}
		else if (SecondSplash == true && Event.current.type == EventType.MouseDown)
		{
			audio.Stop();
			audio.PlayOneShot(MainMusic);
			PlayPressed = true;
			Destroy (Splash3.gameObject);
			CheckSplash = false;
			return;
		}
		}
		
		if (PlayerKilled == true)
		{
			
			GAMEOVER = true;
			// Reloading level 0 runs Start again on a fresh instance, which resets all of this
			// state.
			if (Event.current.type == EventType.MouseDown && playbuttonrect2.Contains(Event.current.mousePosition))
			{
				AudioSource.PlayClipAtPoint(ButtonPress, Camera.transform.position);
				Application.LoadLevel(0);
			}
		}
	}
}
