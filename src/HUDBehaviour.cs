/*
 * Drives the HUD bars with iTween scale and colour tweens. The energy bar or its container grows
 * and shrinks through EnergySystem, while the air bar drains continuously in AirLoss, loses chunks
 * in AirFragmentLoss and refills in AirReplenish. Callbacks chain these, so a chunk loss restarts
 * the drain and a fully drained bar calls Drowned, which forces a lethal energy drop. LateUpdate
 * keeps the top piece and the energy bar within the container every frame.
 */
using UnityEngine;

public class HUDBehaviour : MonoBehaviour {
	
	//percentages
	public float[] normalPercentage;//0 - score transition, 0.10 emptybar, 0.25 low time
	public float waterLossPercentage;
	
	//drown rate
	public float drownRate = 2;
	public float nextDrown;
	/// <summary>
	/// Seconds a full air bar takes to drain; AirLoss scales its durations by this value.
	/// </summary>
	public float oxigenLossSpeed = 15;//oxigen loss in sconds
	
	public bool energyFlag;
	
	//textures
	public Texture[] scoreTextures;
	
	//components
	public Transform energyBar;
	public Transform airBar;
	public Transform backGroundAir;
	public Transform score;
	public Transform scoreFrom;
	public Transform scoreTo;
	public Transform sea;
	public Transform HUDContainer;
	public Transform HUDTop;
	
	//Gameover
	public bool gameOver;
	
	//colors
	public Color airColor;
	public Color drownColor;

	//Fishes
	public GameObject yellowFish;
	public GameObject greenFish;
	public GameObject redFish;
	
	//SpawnerBehaviour
	public SpawnerBehaviour SB;
	
	//Hungry alarm
	public bool energy_20 = false;
	public bool energy_40 = false;
	public bool energy_60 = false;
	public bool energy_80 = false;
	
	// Use this for initialization
	void Start () {	
		
		//set up the animation
		 foreach ( AnimationState animsRef in animation) {
	   		if ( animsRef.name == "Oxygen Decreasing" ) {
	      animsRef.speed++;
	   			}
		}
		
		SB = (SpawnerBehaviour)GameObject.FindGameObjectWithTag("Spawner").GetComponent(typeof( SpawnerBehaviour ));//get spawner behaviour 

		// When instructions are not showing, the HUD children start hidden until EnableHUD
		// reactivates them.
		if(!Instructions.showInst)
	   		foreach ( Transform child in transform ){
	  			child.gameObject.SetActive(false);
	  		}
	}
	
	public void LateUpdate ()//Justo despues de hacer las animaciones y el update
	{
		var topPosition = HUDTop.position;
		topPosition.x = HUDContainer.renderer.bounds.max.x;
		HUDTop.position = topPosition;

		//Frontera
		if( energyBar.localScale.x >= HUDContainer.localScale.x)
		{
			var energyScale = energyBar.localScale;
			energyScale.x = HUDContainer.localScale.x;
			energyBar.localScale = energyScale;
		}
	}
	
	//Enable 
	public void EnableHUD()
	{	
		foreach ( Transform child in transform ){
			child.gameObject.SetActive(true);
		}
	}
	
	public void EnergySystem (float percentage){
		
		GameObject chosenEnergy = null;
		var rustyController = (PlayerController)GameObject.FindGameObjectWithTag("Rusty").GetComponent(typeof(PlayerController));
		energyFlag = true;
		
		if (rustyController.food_hazards){
			// The percentage is a change in local x scale. With hazards on it moves the energy
			// bar, capped at the container width; a result at or below zero pins the bar to 0 and
			// ends Rusty's lives, as with a bar of 0.3 plus -0.5.
			if( energyBar.localScale.x + percentage >= HUDContainer.localScale.x)
				percentage = HUDContainer.localScale.x; 
			// a boundary killing Rusty
			else if (energyBar.localScale.x + percentage > 0){
				percentage += energyBar.localScale.x; 
			} else {
				percentage = 0;
				PlayerController.rustyLives = 0;
			}
			
			chosenEnergy = energyBar.gameObject;
		} else {
			//Accumulator boundaries
			if( HUDContainer.localScale.x + percentage < 0.1f)
				percentage = 0.1f;
			else
				percentage +=  HUDContainer.localScale.x;
			
			chosenEnergy = HUDContainer.gameObject;
		}
		
		iTween.ScaleTo(chosenEnergy, iTween.Hash(
		"x", percentage,
		"time", 1f,
		"islocal", true,
		"oncompletetarget", this.gameObject,
		"oncomplete", "EnergyEnd",
		"easetype", "linear"
		));
		 
	}
	
	public void EnergyEnd(){
		 energyFlag = false;
	}
	
	public void AirLoss(){
		float lossSpeedDown = 0;
		float lossSpeedUp = 0;
		
		if(iTween.Count(airBar.gameObject) >= 1){
			iTween.Stop(airBar.gameObject);
			iTween.Stop(backGroundAir.gameObject);
		}
		
		// Drain time is proportional to the bar left: at lossyScale 0.6 and 15 seconds it is 9
		// seconds, and the animation is jumped to 6 seconds so both end together.
		lossSpeedDown = airBar.lossyScale.x*oxigenLossSpeed;
		
		animation["Oxygen Decreasing"].time = oxigenLossSpeed - lossSpeedDown;
		
			iTween.ScaleTo(airBar.gameObject, iTween.Hash(
			"x", 0,
			"time", lossSpeedDown,
			"easetype", "linear",
			"oncompletetarget", this.gameObject,
			"oncomplete", "Drowned"			
			));
		
			
	
		// The colour fades to drownColor over the time left until the bar reaches half, e.g.
		// (0.6-0.5)*7.5/0.5 = 1.5 seconds. Below half, the colour switches instantly, and only
		// once lives are zero.
		if (airBar.lossyScale.x-0.5f > 0){
				lossSpeedUp = ((airBar.lossyScale.x-0.5f)*(oxigenLossSpeed/2))/0.5f;
				iTween.ColorTo(airBar.gameObject, iTween.Hash(
				"color", drownColor,
				"time", lossSpeedUp
				));
				
				iTween.ColorTo(backGroundAir.gameObject, iTween.Hash(
				"color", drownColor,
				"time", lossSpeedUp
				));
		} else if (PlayerController.rustyLives == 0){
			iTween.ColorTo(airBar.gameObject, iTween.Hash(
					"color", drownColor,
					"time", lossSpeedUp
					));
					
					iTween.ColorTo(backGroundAir.gameObject, iTween.Hash(
					"color", drownColor,
					"time", lossSpeedUp
					));
		}
		
		
	}

	public void AirFragmentLoss(float percentage){
		
		if(iTween.Count(airBar.gameObject) >= 1){
			iTween.Stop(airBar.gameObject);
			iTween.Stop(backGroundAir.gameObject);
		}
			
		// Applies the chunk, floored at 0; AirLoss then restarts the steady drain from the new
		// level.
		if(airBar.localScale.x + percentage > 0)
			percentage += airBar.localScale.x;
		else 
			percentage = 0;
		
          iTween.ScaleTo(airBar.gameObject, iTween.Hash(
		  "x", percentage,
		  "time", 0.5f,
		  "easetype", "linear",
		  "oncompletetarget", this.gameObject,
	      "oncomplete", "AirLoss"
		));
		
	}
	
	public void AirReplenish(){
		if(iTween.Count(airBar.gameObject) >= 1){
			iTween.Stop(airBar.gameObject);
			iTween.Stop(backGroundAir.gameObject);
		}
			
			// The refill and colour reset start after a one-second delay; no callback is set, so
			// the drain resumes only when AirLoss is called again.
			iTween.ScaleTo(airBar.gameObject, iTween.Hash(
			"x", 1,
			"delay", 1f,
			"time", 1
			));
			
			iTween.ColorTo(airBar.gameObject, iTween.Hash(
			"color", airColor,
			"delay", 1f,
			"time", 1
			));
			
			iTween.ColorTo(backGroundAir.gameObject, iTween.Hash(
			"color", airColor,
			"delay", 1f,
			"time", 1
			));	
	}
	
	public void Drowned(){
		var rustyController = (PlayerController)GameObject.FindGameObjectWithTag("Rusty").GetComponent(typeof(PlayerController));
		
		// Turning hazards on makes EnergySystem act on the energy bar, so the -1 empties any bar
		// at or below 1 and sets rustyLives to 0.
		rustyController.food_hazards = true;
		
		EnergySystem(-1);
	}
	
	public void ScoreBack(){
		iTween.RotateTo(score.gameObject, iTween.Hash(
		"rotation", scoreFrom,
		"time", 0.75f	
		));	
	}
	
	public void SetScoreTexture(int pos){
		// pos must be a valid index into scoreTextures.
		score.renderer.material.mainTexture = scoreTextures[pos];
	}
}
