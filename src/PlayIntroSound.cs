/*
 * Plays an intro video and its audio while a coroutine loads saved settings from PlayerPrefs and
 * compares the stored key code with passwords generated from the stored email under three labels
 * in turn, asking a server whether a matching key is bound to this machine. It then fetches
 * published version strings and, on macOS or Windows standalone players when only the minor
 * version differs, downloads a data archive and writes it to disk. The coroutine sets the static
 * allchecks flag as its last step. Update waits for that flag and for playback to stop before
 * loading the "Game" scene, or leaves after 15 seconds unless a download is running. OnGUI draws
 * the video, the status message, a download button and a progress bar, reading shared static
 * fields here and on GUIAbout and GUISettingss.
 */
using System;
using System.Collections;
using UnityEngine;
using System.IO;



[Serializable]
public class PlayIntroSound : MonoBehaviour {

	public GUIStyle CustomText;
	/// <summary>
	/// Status text drawn by OnGUI; each later check or update message overwrites the earlier one.
	/// </summary>
	private string messageString = string.Empty;
	/// <summary>
	/// Parsed server reply: "Error" on a request error, otherwise the reply field that is compared
	/// with this machine's address.
	/// </summary>
	private string theresult;
	public MovieTexture MyVideoTexture;
	
	/// <summary>
	/// Held as object and compared with the static Equals, which compares string contents when both
	/// sides are strings.
	/// </summary>
	public static object publishedversion;
	public static object previousversion;
	public static object mayorversion;
	public static object publmayorversion;
	/// <summary>
	/// Set true only at the end of InitializeGame; Update will not leave on playback end before
	/// then.
	/// </summary>
	public static bool allchecks;
	/// <summary>
	/// True only while an update archive downloads; it holds off the 15-second exit in Update.
	/// </summary>
	bool updating;
	/// <summary>
	/// Boxed float from 0 to 1 that OnGUI reads for the progress bar width while updating is true.
	/// </summary>
	object upgprogress;
	public GUISkin skinrest;
	
	public static string theemail = string.Empty;
	public static string thecode = string.Empty;
	public static string gameversion = "1.0.1.0";
	
	void Start () {
	
		// OnGUI divides by Screen.width, so a zero-sized screen gets a 600 by 600 window first.
		if(Screen.width == 0 || Screen.height == 0){
			Screen.SetResolution(600, 600, false);
		}
		
		updating = false;
		// Static values outlive this object, so the flag is reset on every start.
		allchecks = false;
		StartCoroutine(InitializeGame());
	}
	
	public IEnumerator InitializeGame()
	{
		if(!MyVideoTexture.isPlaying){
			MyVideoTexture.Play();
			audio.Play();
		}
		// Published versions start equal to the local ones, so a failed download later triggers no
		// update and no download button.
		gameversion = "1.0.1.0";
		publishedversion = gameversion;
		mayorversion = "2";
		publmayorversion = mayorversion;
		GUIAbout.coincharged = false;
		
		// Defaults apply when a key was never saved; booleans are stored as ints where 1 means
		// true, and instructions default to shown.
		GUISettingss.volumeFX = PlayerPrefs.GetFloat("VolumeFX", 1.0F);
		GUISettingss.volumeBG = PlayerPrefs.GetFloat("VolumeBG", 0.5F);
		GUISettingss.selectionLevel = PlayerPrefs.GetInt("Level", 0);
		GUISettingss.xRated = PlayerPrefs.GetInt("xRated", 0) == 1 ? true : false;
		GUISettingss.relaxMode = PlayerPrefs.GetInt("relaxMode", 0) == 1 ? true : false;
		GUISettingss.fasterRender = PlayerPrefs.GetInt("fasterRender", 0) == 1 ? true : false;
		GUISettingss.showInstructions = PlayerPrefs.GetInt("Instructions", 1) == 1 ? true : false;
		theemail = PlayerPrefs.GetString("Email", string.Empty);
		thecode = PlayerPrefs.GetString("KeyCode", string.Empty);
		yield return new WaitForSeconds(1);
		// An email of six characters or fewer skips every check and leaves the game locked.
		if(theemail.Length > 6) {
			string thegenpassword = GUIAbout.generatePassword(theemail, "Subscription");
			if(thegenpassword == thecode) {
				string[] sections;
				string expiration = null;
				string status = null;
				WWWForm check = new WWWForm();
				check.AddField("id", "null");
				check.AddField("Key", thecode);
				WWW antiBoost = new WWW(GUIAbout.thesaddress, check);
				// Yielding a WWW suspends the coroutine until the request completes.
				yield return antiBoost;
				if (!string.IsNullOrEmpty(antiBoost.error))
				{
					theresult = "Error";
				} else {
					theresult = antiBoost.text;
					if (theresult != null && theresult != string.Empty) {
						// Removing "<br" and splitting on '>' turns "a<br>M<br>E<br>VALID" into
						// "a>M>E>VALID", giving sections M as address, E as expiration and VALID
						// as status; section 0 is discarded.
						theresult = theresult.Replace("<br", string.Empty);
						sections = theresult.Split('>');
						theresult = sections[1];
						expiration = sections[2];
						status = sections[3];
					}
				}
				// A second try happens only when the first request gave neither an error nor any
				// text; the request starts before the two-second wait, so it runs during it.
				if (theresult == null) {
					
					antiBoost = new WWW(GUIAbout.thesaddress, check);
					yield return new WaitForSeconds(2);
					yield return antiBoost;
					if (!string.IsNullOrEmpty(antiBoost.error))
					{
						theresult = "Error";
					} else {
						theresult = antiBoost.text;
						if (theresult != null && theresult != string.Empty) {
							theresult = theresult.Replace("<br", string.Empty);
							sections = theresult.Split('>');
							theresult = sections[1];
							expiration = sections[2];
							status = sections[3];
						}
					}
				}
				if (theresult == string.Empty) messageString = "This license is not registered \nas a previous purchase.";
				if (theresult == "Error") messageString = "Please connect your computer to the \nInternet to validate your subscription.";
				string thismac = GUIAbout.getMacAddress();
				if (theresult == thismac && status == "EXPIRED") messageString = "This subscription has expired.\nPlease visit www.gamestudio.example to renew it.";
				// The game unlocks only when the reply names this machine and the status is VALID;
				// the expiration is kept for GUIAbout.
				if (theresult == thismac && status == "VALID") {GUIAbout.unlocked = true; GUIAbout.expiration = expiration;}
				// Any other non-empty reply except "Unassigned" means the key is bound elsewhere;
				// "Unassigned" sets no message and changes nothing.
				if (theresult != null && theresult != "Error" && theresult != thismac && theresult != string.Empty && theresult != "Unassigned") messageString = "There is another computer \nregistered with this license.";
				
			} else {
			
				// Coins are zeroed first so that every failed check leaves none.
				GUIAbout.koins = 0;
				string thegenpassword2 = GUIAbout.generatePassword(theemail, "PayPerPlay");
				if(thegenpassword2 == thecode) {
					string[] sections;
					int coins = 0;
					WWWForm check = new WWWForm();
					check.AddField("id", "null");
					check.AddField("Key", thecode);
					WWW antiBoost = new WWW(GUIAbout.thepaddress, check);
					yield return antiBoost;
					if (!string.IsNullOrEmpty(antiBoost.error))
					{
						theresult = "Error";
					} else {
						theresult = antiBoost.text;
						if (theresult != null && theresult != string.Empty) {
							theresult = theresult.Replace("<br", string.Empty);
							sections = theresult.Split('>');
							theresult = sections[1];
							coins = int.Parse(sections[2]);
						}
					}
					if (theresult == null) {
						
						antiBoost = new WWW(GUIAbout.thepaddress, check);
						yield return new WaitForSeconds(2);
						yield return antiBoost;
						if (!string.IsNullOrEmpty(antiBoost.error))
						{
							theresult = "Error";
						} else {
							theresult = antiBoost.text;
							if (theresult != null && theresult != string.Empty) {
								theresult = theresult.Replace("<br", string.Empty);
								sections = theresult.Split('>');
								theresult = sections[1];
								coins = int.Parse(sections[2]);
							}
						}
					}
					if (theresult == string.Empty) messageString = "This license is not registered \nas a previous purchase.";
					if (theresult == "Error") messageString = "Please connect your computer to the \nInternet to validate your game coins.";
					string thismac = GUIAbout.getMacAddress();
					// Server coins are accepted only for this machine; a count below 1 is held at
					// 0 with a purchase message.
					if (theresult == thismac) {GUIAbout.koins = coins; if (coins < 1) {messageString = "Your game coins are finished. Please visit \nwww.gamestudio.example to purchase some more."; GUIAbout.koins = 0;}}
					if (theresult != null && theresult != "Error" && theresult != thismac && theresult != string.Empty && theresult != "Unassigned") messageString = "There is another computer \nregistered with this license.";
					
				} else {
				
					string thegenpassword3 = GUIAbout.generatePassword(theemail, "Rasty");
					if(thegenpassword3 != thecode) {
						GUIAbout.unlocked = false;
						messageString = "Email or KeyCode is not correct.";
					} else {
						// The dashboard player unlocks on the key match alone, without a server
						// request.
						if(Application.platform == RuntimePlatform.OSXDashboardPlayer){
							GUIAbout.unlocked = true;
						} else{
							WWWForm check = new WWWForm();
							check.AddField("id", "null");
							check.AddField("Game", "Rasty Pelican");
							check.AddField("Key", thecode);
							WWW antiBoost = new WWW(GUIAbout.themaddress, check);
							yield return antiBoost;
							if (!string.IsNullOrEmpty(antiBoost.error))
							{
								theresult = "Error";
							} else theresult = antiBoost.text;
							if (theresult == null) {
								antiBoost = new WWW(GUIAbout.themaddress, check);
								yield return new WaitForSeconds(2);
								yield return antiBoost;
								if (!string.IsNullOrEmpty(antiBoost.error))
								{
									theresult = "Error";
								} else theresult = antiBoost.text;
							}
							if (theresult == string.Empty) {messageString = "This license is not registered \nas a previous purchase."; GUIAbout.unlocked = false;}
							// A request error unlocks here without setting any message.
							if (theresult == "Error") GUIAbout.unlocked = true;
							string thismac = GUIAbout.getMacAddress();
							if (theresult == thismac) GUIAbout.unlocked = true;
							if (theresult != null && theresult != "Error" && theresult != thismac && theresult != string.Empty && theresult != "Unassigned") {
								messageString = "There is another computer \nregistered with this license."; GUIAbout.unlocked = false;
							}
						}
					}
				}
			}
		} else {
			GUIAbout.unlocked = false;
		}
				
		WWW thepublishedversion = new WWW("http://www.gamestudio.example/RastyPelican/downloads/version.txt");
		yield return thepublishedversion;
		// On a download error the local default stays, so that comparison counts as unchanged.
		if(string.IsNullOrEmpty(thepublishedversion.error)) publishedversion = thepublishedversion.text;
		thepublishedversion = new WWW("http://www.gamestudio.example/RastyPelican/downloads/mayorversion.txt");
		yield return thepublishedversion;
		if(string.IsNullOrEmpty(thepublishedversion.error)) publmayorversion = thepublishedversion.text;
		if(Application.platform == RuntimePlatform.OSXPlayer){
			thepublishedversion = new WWW("http://www.gamestudio.example/RastyPelican/downloads/preversion.txt");
			yield return thepublishedversion;
			if(string.IsNullOrEmpty(thepublishedversion.error)) previousversion = thepublishedversion.text;
		}
		// An update needs a different published version but the same major version; a major change
		// only shows the download button.
		if(!Equals(publishedversion, gameversion) && Equals(publmayorversion, mayorversion) && Application.platform == RuntimePlatform.OSXPlayer){
			updating = true;
			upgprogress = 0f;
			WWW upgdata = new WWW("https://www.gamestudio.example/RastyPelican/downloads/Data.zip");
			// Polls every tenth of a second, copying progress for OnGUI.
			while (!upgdata.isDone) {
				upgprogress = upgdata.progress;
				yield return new WaitForSeconds(0.1f);
			}
			if (string.IsNullOrEmpty(upgdata.error)) {
				System.IO.File.WriteAllBytes("Rasty Pelican.app/Contents/Data.zip", upgdata.bytes);
				messageString = "Update Installed. Changes will not take \nplace until you next run the Game.";
			} else print("Error");
			// Cleared before the two-second pause, so the 15-second exit in Update can fire during
			// it.
			updating = false;
			yield return new WaitForSeconds(2);
		} else if (!Equals(publishedversion, gameversion) && Equals(publmayorversion, mayorversion) && Application.platform == RuntimePlatform.WindowsPlayer){
			updating = true;
			upgprogress = 0f;
			WWW upgdata = new WWW("https://www.gamestudio.example/RastyPelican/downloads/WData.zip");
			while (!upgdata.isDone) {
				upgprogress = upgdata.progress;
				yield return new WaitForSeconds(0.1f);
			}
			if (string.IsNullOrEmpty(upgdata.error)) {
				// Five characters are cut from the end of the data path before appending a Data
				// folder: "C:/G/X_Data" becomes "C:\G\X\Data\Data.zip".
				string validdirectory = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
				validdirectory = validdirectory.Replace("/", "\\");
				string validpath = validdirectory + "\\Data\\Data.zip";
				System.IO.File.WriteAllBytes(validpath, upgdata.bytes);
				messageString = "Update Installed. Changes will not take \nplace until you next run the Game.";
			} else print("Error");
			updating = false;
			yield return new WaitForSeconds(2);
		}
		allchecks = true;
	}
	
	void Update () {
	
		// Leaves only when video and audio have both stopped and all checks are done.
		if(!MyVideoTexture.isPlaying && !audio.isPlaying && allchecks){
			Destroy(gameObject);
			Application.LoadLevel("Game");
		}
		
		// After 15 seconds of play time the unlock state is rebuilt from the third label alone,
		// replacing any unlock granted by the server checks.
		if(Time.time > 15 && !updating){
			GUIAbout.unlocked = false;
			string validpassword = GUIAbout.generatePassword(theemail, "Rasty");
			if(validpassword == thecode) GUIAbout.unlocked = true;
			Destroy(gameObject);
			Application.LoadLevel("Game");
		}
	}
	
	void OnGUI () {
	
		// Uniform scale so that widthLimit GUI units span the screen width; a zero-degree rotation
		// adds nothing.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0,new Vector3(0,1,0)), new Vector3 (1f * Screen.width / GUISettingss.widthLimit, 1f * Screen.width / GUISettingss.widthLimit, 1));
		
		var thewidth = GUISettingss.widthLimit;
		// Virtual height keeps the screen aspect: a 16:9 screen gives a height of widthLimit times
		// 9 over 16.
		var theheight = GUISettingss.widthLimit * Screen.height / Screen.width;
		// make a background box
		GUI.Box(new Rect((thewidth / 2) - 300,(theheight / 2) - 200, 600 ,400), MyVideoTexture);

		GUI.skin = skinrest;
		// The shared skin alignment is changed here and set back to UpperLeft at the end of OnGUI.
		GUI.skin.label.alignment = TextAnchor.UpperCenter;
		GUI.Label(new Rect(thewidth / 2 - 200, theheight - 180, 400, 50), messageString);
		
		// The button is created only when the major version differs, because the && short-circuits
		// before GUI.Button.
		if (!Equals(publmayorversion, mayorversion) && GUI.Button(new Rect(thewidth / 2 - 120, theheight - 80, 240, 60), "Download New Version")) {
			if(Application.platform == RuntimePlatform.OSXPlayer){
				Application.OpenURL("https://www.gamestudio.example/RastyPelican/downloads/MacOSX/RastyPelican.zip");
			}
			if(Application.platform == RuntimePlatform.WindowsPlayer){
				Application.OpenURL("https://www.gamestudio.example/RastyPelican/downloads/Windows/RastyPelican.zip");
			}
			if(Application.platform == RuntimePlatform.LinuxPlayer){
				Shell.shell("xdg-open", "https://www.gamestudio.example/RastyPelican/downloads/Linux/RastyPelican.zip");
			}
		}
		
		if (updating == true) {
			GUI.Label(new Rect(Screen.width / 2 - 50, Camera.main.pixelRect.height - 70,200,20),"Updating the Game...");
			GUI.Button(new Rect(Screen.width / 2 - 105, Camera.main.pixelRect.height - 50,210,20),string.Empty);
			// A floor of 0.05 keeps the bar visible, and it is written back into the field; at
			// progress 0.5 the bar is 100 wide.
			if((float)upgprogress < 0.05f) upgprogress = 0.05f;
			GUI.Button(new Rect(Screen.width / 2 - 100, Camera.main.pixelRect.height - 45, 200 * (float)upgprogress, 10),string.Empty);
		}
	
	GUI.skin.label.alignment = TextAnchor.UpperLeft;
	}
}
