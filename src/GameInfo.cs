/*
 * Runs the in-game overlay and game-over timing. Start copies the rating from the settings and
 * finds Rusty's PlayerController. OnGUI draws the coin count and, once canShowGameOver is set
 * elsewhere, a centred game-over image. Update waits for PlayerController.rustyLives to reach
 * zero, then fades in the game-over value and later loads the Scores scene.
 */
using UnityEngine;

public class GameInfo : MonoBehaviour {
	
	public int greenNutrition;
	public int yellowNutrition;
	public int redNutrition;
	public int pufferNutrition;
	public int totalNutrition;
	
	public float gameOverAlpha;
	
	private float settingsTime;
	public float settingsRate = 10;
	public bool tempRate;
	
	//GameOver Flag
	public bool gameOverFlag;
	public static bool canShowGameOver = false;
	
	//Settings flag
	private bool settingsFlag;

	//Textures
	 public Texture rustyLifeTexture;
	 public Texture fishesEaten;
	 public Texture distanceTexture;
	
	//GUI Style
	public GUIStyle guiFont;
	public GUIStyle gameOverGS;
	
	//GameObjects
	public GameObject sea;
	
	//Resize Control
	private int maxwidth; 
	private int maxheight;
	
	//difficulty
	public static GameDifficulty difficulty;
	
	//Controller
	public PlayerController PC;
	
	//Rating
	public static bool isRated_M = true;
	
	// Use this for initialization
	void Start () {
		isRated_M = !GUISettingss.xRated;
		
		canShowGameOver = false;
		
			PC = (PlayerController)GameObject.FindGameObjectWithTag("Rusty").GetComponent(typeof(PlayerController));
	}
		
	void OnGUI () {	

		
		Color c = GUI.color;
		
		c.a = 1;
		
		GUI.color = c;
		
		if(!GUISettingss.relaxMode && !Instructions.showInst){
		GUI.Label (new Rect (Screen.width * 0.63f, Screen.height * 0.875f, 
			Screen.width * 0.1f, Screen.height * 0.1f), "" + PlayerController.coins + "  COINS", guiFont);
		}
			// Set after the coin label is drawn, so the size takes effect on later passes; a
			// 720-pixel-high screen gives 32.
			guiFont.fontSize = (int)(Screen.height * 0.045f);
			
			if(Screen.width < GUISettingss.widthLimit)
			{
				GUI.matrix = Matrix4x4.TRS( Vector3.zero, Quaternion.AngleAxis(0, new Vector3(0,1,0)), new Vector3( 1.0f * Screen.width /GUISettingss.widthLimit, 1.0f * Screen.width /GUISettingss.widthLimit, 1) );
				maxwidth = GUISettingss.widthLimit;
				maxheight = GUISettingss.widthLimit * Screen.height / Screen.width;
			}
			else {
				maxwidth = Screen.width;
				maxheight = Screen.height;
			}
		
		
		if(canShowGameOver)
			GUI.Label (new Rect (maxwidth * 0.5f - 256, maxheight * 0.5f - 256, 512, 512), "", gameOverGS);
	}
	// Update is called once per frame
	void Update () {
		
		if(PlayerController.rustyLives == 0){	
			if(!gameOverFlag && canShowGameOver){
				// Tweens from 0 to 100 over half a second, calling GameOverAlpha at each step;
				// gameOverFlag keeps this to a single start.
				iTween.ValueTo(gameObject, iTween.Hash(
				"from", 0,
				"to", 100,
				"time", 0.5f,
				"onupdate", "GameOverAlpha",
				"easetype", "easeOutBack"
				));
			gameOverFlag = true;
			}
		
			// The deadline is stamped once, on the first frame with no lives, so with settingsRate
			// 10 the Scores scene loads ten seconds later, and never in relax mode.
			if(!settingsFlag) {
				settingsTime = settingsRate + Time.time;
				settingsFlag = true;	
			}
			if (Time.time > settingsTime)
			{
				if( !GUISettingss.relaxMode)
					Application.LoadLevel("Scores");
			}
		}
		 
	}
	
	public void NutritionFacts(){
		// Weighted sum of the fish eaten, floored at zero; for example 3 green at 10 and 2 red at
		// -20 give -10, stored as 0.
		totalNutrition = PC.greenEaten*greenNutrition + PC.yellowEaten*yellowNutrition + PC.redEaten*redNutrition + PC.pufferEaten*pufferNutrition;
		if(totalNutrition < 0)
			totalNutrition = 0;
	}
	public void GameOverAlpha (float valueTo)
	{
		 gameOverAlpha = valueTo;
	}
}
