/*
 * Draws the settings screen with Unity's immediate-mode GUI and stores each choice in static
 * fields, so other scripts such as GameInfo read them directly and the values outlive scene loads.
 * Each OnGUI pass first scales the GUI to a virtual width of widthLimit. It then lays out a
 * difficulty column, two volume sliders and four toggles around the screen centre. A download
 * button appears when the two PlayIntroSound version values differ and GUIAbout.macappstore is
 * false.
 */
using UnityEngine;

public class GUISettingss : MonoBehaviour {
	private string[] GameLevel; 
	
	public GUISettingss(){
		// Filled at construction so OnGUI can index the three labels without a null check.
		GameLevel = new string[]{"Beginner", "Intermediate", "Advanced"};
	}
	
	[System.NonSerialized]
	public static float volumeFX = 1;
	
	[System.NonSerialized]
	public static float volumeBG = 0.5f;
	
	/// <summary>
	/// Difficulty index from 0 to 2 into GameLevel; the default 1 selects the middle entry.
	/// </summary>
	[System.NonSerialized]
	public static int selectionLevel = 1;
	
	[System.NonSerialized]
	public static bool relaxMode;
	
	[System.NonSerialized]
	public static bool xRated;
	
	[System.NonSerialized]
	public static bool lite;
	
	[System.NonSerialized]
	public static bool showInstructions = true;
	
	[System.NonSerialized]
	public static bool fasterRender;
	
	[System.NonSerialized]
	public static int widthLimit = 1280;
	
	public GUISkin skintop;
	public GUISkin skinmiddle;
	public GUISkin skinbottom;
	public GUISkin skinrest;
	
	public void OnGUI(){
		int maxwidth, maxheight;
		
		
			// Narrow screens are scaled down uniformly and laid out as if widthLimit pixels wide;
			// for example a 960x540 screen gets scale 0.75 and a virtual 1280x720 area, since
			// maxheight = 1280*540/960.
			if(Screen.width < widthLimit)
			{
				GUI.matrix = Matrix4x4.TRS( Vector3.zero, Quaternion.AngleAxis(0, new Vector3(0,1,0)), new Vector3( 1.0f * Screen.width / widthLimit, 1.0f * Screen.width / widthLimit, 1) );
				maxwidth = widthLimit;
				maxheight = widthLimit * Screen.height / Screen.width;
			}
			else {
				maxwidth = Screen.width;
				maxheight = Screen.height;
			}
		
		GUI.skin = skinrest;
		GUI.Label (new Rect ((maxwidth/2)-440,(maxheight/2)-80,200,40), "Difficulty");
	
		GUI.skin = skintop;
		// Three one-button grids share selectionLevel by offsetting it: each grid gets the index
		// minus its position and adds that position back, so only the matching grid shows selected
		// and a click on grid n yields n. With selectionLevel 2 and the middle button clicked,
		// that grid returns 0, giving 1; the bottom grid then receives -1 and returns it
		// unchanged, leaving 1.
		selectionLevel = GUI.SelectionGrid (new Rect ((maxwidth/2)-440,(maxheight/2)-40,160,60), selectionLevel, new string[]{GameLevel[0]}, 1);
		
		GUI.skin = skinmiddle;
		selectionLevel = 1 + (GUI.SelectionGrid (new Rect ((maxwidth/2)-440,(maxheight/2)+20,160,60), selectionLevel - 1, new string[]{GameLevel[1]}, 1));
		
		GUI.skin = skinbottom;
		selectionLevel = 2 + (GUI.SelectionGrid (new Rect ((maxwidth/2)-440,(maxheight/2)+80,160,60), selectionLevel - 2, new string[]{GameLevel[2]}, 1));

		GUI.skin = skinrest;
		GUI.Label (new Rect ((maxwidth/2)-100,(maxheight/2)-50,200,40), "Sounds Volume");
		
		volumeFX = GUI.HorizontalSlider (new Rect((maxwidth/2)-100, (maxheight/2)-0, 200, 40), volumeFX, 0F, 1.0F);
		
		GUI.Label (new Rect ((maxwidth/2)-100,(maxheight/2)+50,200,40), "Music Volume");
		
		volumeBG = GUI.HorizontalSlider (new Rect((maxwidth/2)-100, (maxheight/2)+100, 200, 40), volumeBG, 0F, 1.0F);
		
		xRated = GUI.Toggle (new Rect ((maxwidth/2)+240, (maxheight/2)-80, 300, 60), xRated, "Child Friendly"); 
		
		relaxMode = GUI.Toggle (new Rect ((maxwidth/2)+240, (maxheight/2)-0, 300, 60), relaxMode, "Relax Mode"); 
		fasterRender = GUI.Toggle (new Rect ((maxwidth/2)+240, (maxheight/2)+80, 300, 60), fasterRender, "Faster Render"); 
		showInstructions = GUI.Toggle (new Rect ((maxwidth/2)+240, (maxheight/2)+160, 300, 60), showInstructions, "Show Instructions"); 
		GUI.skin = skinrest;
			if(	!Equals(PlayIntroSound.publmayorversion, PlayIntroSound.mayorversion)  && !GUIAbout.macappstore){
				if(GUI.Button (new Rect(maxwidth/2 - 120,maxheight-(60),240,60), "Download New Version")){
					
					// Mac
					if(Application.platform == RuntimePlatform.OSXPlayer
					)
						Application.OpenURL("https://www.gamevendor.example/RastyPelican/downloads/MacOSX/RastyPelican.zip");
					
					// Windows
					if(Application.platform == RuntimePlatform.WindowsPlayer
					)
						Application.OpenURL("https://www.gamevendor.example/RastyPelican/downloads/Windows/RastyPelican.zip");
					
					// Linux
					if(Application.platform == RuntimePlatform.LinuxPlayer
					)
						Shell.shell("xdg-open","https://www.gamevendor.example/RastyPelican/downloads/Linux/RastyPelican.zip");
				}
			}
	}
}
