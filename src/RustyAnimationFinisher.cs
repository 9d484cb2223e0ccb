/*
 * Drives the player's damage visuals and answers calls such as OnAnimationFinish. While lives
 * remain, Update flashes the alpha of the second material during a shock and holds it opaque
 * during a bomb. Otherwise it fades that alpha and the first material's tint back to clear and
 * white, timed from the last BurnEnd. A bump blink between hittedColor and white runs alongside
 * until the invincibility window set by Invencibility ends. The other public methods set these
 * flags, switch particle emitters, fade sounds, pick the next clip and reset the player's death
 * state.
 */
using UnityEngine;
using System;

[System.Serializable]
public class RustyAnimationFinisher : MonoBehaviour{
	/// <summary>
	/// Update checks isShocked before isBombed, so a shock wins over a bomb, while isNormalBump is
	/// handled next to either.
	/// </summary>
	public bool isShocked = false;
	public bool isBombed = false;
	public bool isNormalBump = false;
	public bool showShock = false;
	public bool showHitted = false;
	
	private float shockTime;
	public float shockRate = 0.5f; // time between shock flashing
	public float burnDuration = 1; //time burned
	public float startBurn; // sets the time to start burning
	
	private float invicibilityTime;
	public float invicibleRate = 5;
	
	private float hittedTime;
	public float hittedRate = 0.25f;
	public Color hittedColor;
	
	public AudioSource flappingAudio;
	
	public GameObject[] shocks;
	
	public GameObject seaWave;
	
	public Transform sea;
	public float wtf;
	
	public virtual void Update (){
		
		// Seconds past the end of the burn. With startBurn 10, burnDuration 1 and the time at
		// 10.5, this is -0.5, which SmoothStep clamps to 0, so the fades only start moving at 11
		// and finish at 12.
		float burnt = Time.time - startBurn - burnDuration;
		
		if (PlayerController.rustyLives != 0)
		{
		
		///////////////// SHOCKED RUSTY FLASHING TRANSPARENCY ///////////////
		if (isShocked){				
			// Toggles showShock each time shockRate passes; with 0.5 the overlay flips between
			// opaque and clear twice a second.
			if (Time.time > shockTime)
			{
				showShock = !showShock;
				shockTime = Time.time + shockRate;
			}
		
			// While PlayerController.isJelly is set, the overlay stays clear even on the visible
			// half of the flash.
			if (showShock && !PlayerController.isJelly)
			{
				var alpha1 = 1;
				var color1 = transform.renderer.materials[1].color;
				color1.a = alpha1;
				transform.renderer.materials[1].color = color1;
			}
			else
			{
				var alpha2 = 0;
				var color2 = transform.renderer.materials[1].color;
				color2.a = alpha2;
				transform.renderer.materials[1].color = color2;
			}
		}
		
		/////////////// BOMBED RUSTY TRANSPARENT //////////////
		else if (isBombed)
		{
			var alpha3 = 1;
			var color3 = transform.renderer.materials[1].color;
			color3.a = alpha3;
			transform.renderer.materials[1].color = color3;
		}
		
		/////////////// RUSTY NORMALIZING ///////////
		else 
		{
			// Skipped once alpha is exactly 0, which SmoothStep returns for any burnt of 1 or
			// more.
			if (transform.renderer.materials[1].color.a != 0)
			{
				var alpha4  = Mathf.SmoothStep(1, 0, burnt);
				var color4 = transform.renderer.materials[1].color;
				color4.a = alpha4;
				transform.renderer.materials[1].color = color4;
			}

			// The tint fades from hittedColor back to white while the body is not yet white.
			if (transform.renderer.material.color != Color.white)
			{
				// Each channel eases from hittedColor to 1 on the same burnt timeline as the
				// overlay alpha.
				var r = Mathf.SmoothStep(hittedColor.r, 1, burnt);
				var color5 = transform.renderer.materials[0].color;
				color5.r = r;
				transform.renderer.materials[0].color = color5;

				var g = Mathf.SmoothStep(hittedColor.g, 1, burnt);
				var color6 = transform.renderer.materials[0].color;
				color6.g = g;
				transform.renderer.materials[0].color = color6;

				var b = Mathf.SmoothStep(hittedColor.b, 1, burnt);
				var color7 = transform.renderer.materials[0].color;
				color7.b = b;
				transform.renderer.materials[0].color = color7;
			}
		}
		
		///////////////// NORMAL BUMP RUSTY IS HURT ///////////////
		if (isNormalBump){
				// The two branches below give opposite colours, one white and one hittedColor,
				// depending on whether burnt is below 0 or at least 1, so flipping showHitted
				// every hittedRate seconds makes the body blink.
				if (Time.time > hittedTime)
				{
					showHitted = !showHitted;
					hittedTime = Time.time + hittedRate;
				}
			
				if (showHitted)
				{
					var nr = Mathf.SmoothStep(hittedColor.r, 1, burnt);
					var ncolor5 = transform.renderer.materials[0].color;
					ncolor5.r = nr;
					transform.renderer.materials[0].color = ncolor5;

					var ng = Mathf.SmoothStep(hittedColor.g, 1, burnt);
					var ncolor6 = transform.renderer.materials[0].color;
					ncolor6.g = ng;
					transform.renderer.materials[0].color = ncolor6;

					var nb = Mathf.SmoothStep(hittedColor.b, 1, burnt);
					var ncolor7 = transform.renderer.materials[0].color;
					ncolor7.b = nb;
					transform.renderer.materials[0].color = ncolor7;
				}
				else
				{
					var nr1 = Mathf.SmoothStep(1, hittedColor.r, burnt);
					var ncolor8 = transform.renderer.materials[0].color;
					ncolor8.r = nr1;
					transform.renderer.materials[0].color = ncolor8;

					var ng1 = Mathf.SmoothStep(1, hittedColor.g, burnt);
					var ncolor9 = transform.renderer.materials[0].color;
					ncolor9.g = ng1;
					transform.renderer.materials[0].color = ncolor9;

					var nb1 = Mathf.SmoothStep(1, hittedColor.b, burnt);
					var ncolor10 = transform.renderer.materials[0].color;
					ncolor10.b = nb1;
					transform.renderer.materials[0].color = ncolor10;
				}
			
				// invicibilityTime is set by Invencibility. When it passes, the blink stops,
				// invincibility ends and the renderer is forced visible.
				if (Time.time > (invicibilityTime))
				{
					isNormalBump = false;
					PlayerController.isInvincible = false;
					transform.renderer.enabled = true;
				}
		}
	}
	}
	
	/// <summary>
	/// Finds the player and HUD by tag on each call. With endShake set, it fades to the gliding or
	/// swimming clip depending on the camera. Otherwise it stops the clip and, for a shark or
	/// octopus death, fades to the bottom escape or the restart clip. An underwater shark death
	/// also costs air. It then clears all three death flags and moves this object's parent under
	/// sea.
	/// </summary>
	public virtual void OnAnimationFinish (){
		PlayerController player = GameObject.FindGameObjectWithTag("Rusty").GetComponent<PlayerController>();
		HUDBehaviour hud = GameObject.FindGameObjectWithTag("HUD").GetComponent<HUDBehaviour>();
		
		if (player.endShake){
			if (!UnderwaterCamera.isUnderwater) animation.CrossFade("PELICANO Gliding", 0.5f);
			if (UnderwaterCamera.isUnderwater) animation.CrossFade("PELICANO Swimming"); 
		}else{
			animation.Stop();
			if (player.isShark){
				if (player.belowDead) animation.CrossFade("PELICANO Octopus Escape Bottom"); 
				else animation.CrossFade("PELICANO Shark Attack Reinicio (light)");
				if (UnderwaterCamera.isUnderwater) hud.AirLoss();
			}
			if (player.isOcto){
				if (player.belowDead) animation.CrossFade("PELICANO Octopus Escape Bottom");
				else animation.CrossFade("PELICANO Shark Attack Reinicio (light)"); 
			}
			
			player.highDead = false;
			player.middleDead = false;
			player.belowDead = false;
			transform.parent.parent = sea;
		}			
	}

	public virtual void StartWave (){
	}
	
	////////// INVINCIBILITY TIME ///////////////
	public virtual void Invencibility (){
		// Does nothing unless PlayerController.isInvincible is already set; it starts the bump
		// blink and schedules its end invicibleRate seconds later.
		if (PlayerController.isInvincible){
			isNormalBump = true;
			invicibilityTime = Time.time + invicibleRate;
		}
	}
	
	////////// ELECTRICK SHOCK ////////////
	public virtual void ElectricShock (){
		isShocked = true;
		// Needs at least two entries in shocks; only the first two emitters are switched.
		shocks[0].particleEmitter.emit = true;
		shocks[1].particleEmitter.emit = true;
	}
	
	public virtual void ElectrickShockEnd (){
		isShocked = false;
		shocks[0].particleEmitter.emit = false;
		shocks[1].particleEmitter.emit = false;
	}
	
	public virtual void ElectrickShockEndSound (){
		PlayerController player = GameObject.FindGameObjectWithTag("Rusty").GetComponent<PlayerController>();
		iTween.AudioTo(player.electricSound.gameObject, iTween.Hash("volume", 0, "time", 0.5f));
	}
	
	////////// RUSTY FLAPPING SOUND //////////
	public virtual void StarFlapping (){
		PlayerController player = GameObject.FindGameObjectWithTag("Rusty").GetComponent<PlayerController>();
	
		// Flapping plays only while player.pos is below 6, at the current effects volume.
		if (player.pos < 6)
		{
			flappingAudio.volume = GUISettingss.volumeFX;
			flappingAudio.Play();
		}
	}
	
	public virtual void EndFlapping (){
		// Leaves the volume at 0; StarFlapping sets it again before the next play.
		iTween.AudioTo(flappingAudio.gameObject, iTween.Hash("volume", 0, "time", 0.5f));
	}
	
	// BURN TIME
	public virtual void BurnEnd (){
		// Resetting startBurn restarts burnt at -burnDuration, and clearing isBombed lets Update's
		// normalizing branch fade the overlay and tint over the following burnDuration window.
		startBurn = Time.time;
		isBombed = false;
	}
	
	///////////// DEAD ANIMATION NOT HANDLED BY CONDITIONALS /////////////
	public virtual void Dead (){
		animation.Stop();
		animation.CrossFade("PELICANO Eated by Shark (gore)");
	}
	
	public virtual void Resume (){
		PlayerController player = GameObject.FindGameObjectWithTag("Rusty").GetComponent<PlayerController>();
		// Setting endShake sends the next OnAnimationFinish to the gliding or swimming branch, and
		// clearing isShark and isOcto keeps the death clips from being chosen.
		player.endShake = true;
		player.isShark = false;
		player.isOcto = false;
	}
}
