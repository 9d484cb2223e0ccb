using UnityEngine;
using System;

[System.Serializable]
public class SongVoiceBehaviour : MonoBehaviour{
	public float underwaterVolume = 0.05f;
	
	/// <summary>
	/// Music starts only while the bird has lives left; if instructions are showing it is stopped
	/// again right away.
	/// </summary>
	public virtual void StartSongs (){
		if (PlayerController.rustyLives > 0)
		{
			(Camera.main.GetComponent(typeof(AudioSource)) as AudioSource).audio.Play();
			(Camera.main.GetComponent(typeof(AudioSource)) as AudioSource).audio.volume = GUISettingss.volumeBG * 0.5f;
			
			(GetComponent(typeof(AudioSource)) as AudioSource).audio.Play();
			(GetComponent(typeof(AudioSource)) as AudioSource).audio.volume = GUISettingss.volumeBG * 0.5f;
		}
		if (Instructions.showInst)
		{
			animation.Stop();
			(Camera.main.GetComponent(typeof(AudioSource)) as AudioSource).audio.Stop();
			
			(GetComponent(typeof(AudioSource)) as AudioSource).audio.Stop();
		}
	}
	
	public virtual void EndSong (){
		(Camera.main.GetComponent(typeof(AudioSource)) as AudioSource).audio.Stop();
		audio.Stop();
	}
	
	public virtual void RandomVoice (){	
	}
}
