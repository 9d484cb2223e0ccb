/*
 * StartSongs plays the main camera's and this object's audio at half the background volume while
 * lives remain. If instructions are showing, it stops both and the animation. EndSong stops both
 * sources.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SongVoiceBehaviour : MonoBehaviour{
	public float underwaterVolume = 0.05f;
	
	public virtual void StartSongs (){
		if (PlayerController.rustyLives > 0)
		{
			Camera.main.audio.Play();
			Camera.main.audio.volume = GUISettingss.volumeBG * 0.5f;
			
			audio.Play();
			audio.volume = GUISettingss.volumeBG * 0.5f;
		}
		if (Instructions.showInst)
		{
			animation.Stop();
			Camera.main.audio.Stop();
			
			audio.Stop();
		}
	}
	
	public virtual void EndSong (){
		Camera.main.audio.Stop();
		audio.Stop();
	}
	
	public virtual void RandomVoice (){	
	}
}
