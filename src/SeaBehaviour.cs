using UnityEngine;
using System;

[System.Serializable]
public class SeaBehaviour : MonoBehaviour{
	public float xRotation;   // initial x rotation of the sea
	public float toValue;
	public float[] currentSpeed;
	public static float distance = 0; // initial sea distance counter
	public float distanceTime = 0; // timer for incresing distance location
	public float distanceRate = 2; // time to increse distance.
	private bool firstTime = true;
	/* distances where the change of animation of the player,
	the underwater camera changes of eulerAngles, etc.. */
	public float[] checkPointsDistances;
	public static float currentEulerAngles; // current x rotation of th sea
	public static int nextCheckPoint; // counter for nextCheckPoint
	public AudioSource speedChangeSound;  // speed change sound
	public static bool valueToFlag; // boolean speed change flag
	public static bool reachSpeed;

	public SpawnerBehaviour spawner;
	public PlayerController PC;
		
	public GameDifficulty difficultyLevel;
	
	public virtual void Start (){
		spawner = GameObject.FindGameObjectWithTag("Spawner").GetComponent<SpawnerBehaviour>();
		PC = GameObject.FindGameObjectWithTag("Rusty").GetComponent<PlayerController>();
		distance =0; // We set to default again the distance just in case we came from pause
		reachSpeed = true;
		// The chosen level becomes both the difficulty and the first checkpoint index; on any
		// level other than 0 the start distance jumps to that checkpoint.
		GameInfo.difficulty = (GameDifficulty)(nextCheckPoint = GUISettingss.selectionLevel);
		
		if (GUISettingss.selectionLevel == 0) 
		{
			distance = 0;
			// When starting from level 0 the first checkpoint crossing already plays the
			// speed-change sound.
			firstTime = false;
		}
		else {distance = checkPointsDistances[GUISettingss.selectionLevel];}
	}

	public virtual void Update (){
		transform.Rotate((-xRotation * Time.deltaTime) , 0, 0);
		
		currentEulerAngles = transform.localEulerAngles.x;
		
		if (Time.time > distanceTime)
		{
			distance += 1;
			distanceTime = Time.time + distanceRate;
		}
		
		 // This condition is to have control over the corresponding "gems" on the list for the speed rotation.
		if ( (distance > checkPointsDistances[nextCheckPoint]) )
		{
			nextCheckPoint += 1;
			
			GameInfo.difficulty = (GameDifficulty)nextCheckPoint;
			
			toValue = currentSpeed[nextCheckPoint];

			// Each checkpoint lowers distanceRate by 0.2; nothing here keeps it from reaching zero
			// or going negative.
			distanceRate -= 0.2f;
			
			if (!firstTime)
			{
				speedChangeSound.Play();
				TrialControl.movescounter ++;
			}
			else
				firstTime = false;
			
			// At checkpoints 4 and 8 the player's moves get 0.125 faster and the animation speed
			// is matched to them.
			if (nextCheckPoint == 4 || nextCheckPoint == 8)
			{
				PC.moveTime = PC.moveTime - 0.125f;
				PC.AnimSpeedSync();
			}
			
			valueToFlag = true;
			Debug.Log(GameInfo.difficulty);	
		}
		
		// Speed changes wait while the bird is dying; valueToFlag stays set so the tween still
		// runs afterwards.
		if ( !PC.belowDead && !PC.middleDead && !PC.highDead && !PlayerController.killed )
		{
			if (valueToFlag){
				// Eases the rotation speed to its new value over 0.5 s through SeaStop_Move.
				iTween.ValueTo(gameObject, iTween.Hash("from", xRotation, "to", toValue, "onupdate", "SeaStop_Move", "time", 0.5f, "oncomplete", "ReachSpeed"));
				valueToFlag = false;
			}
		}
	}

	public virtual void SeaStop_Move (float newValue) {
		xRotation = newValue;
	}
	
	public virtual void ReachSpeed (){
		reachSpeed = true;
	}
}
