/*
 * Randomizes scenery once when it starts. For seaweed, a boat and objects tagged Fish_1, it plays
 * a random animation clip at a random speed and start time. For small seaweed, starfish and the
 * crab, it randomly tilts the parent and shifts it sideways. Then it removes itself.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Rand : MonoBehaviour{
	public virtual void Start (){
		if  (transform.name == "Algas" || transform.tag == "Fish_1" || transform.name == "Velero") 
		{
			var clipNames = new UnityScript.Lang.Array();
			foreach  (AnimationState state in animation)
			{
				clipNames.Add(state.name);
			}
		
			// The int overload of Random.Range excludes the upper bound, so pick is always a valid
			// index when at least one state exists.
			var pick = UnityEngine.Random.Range(0, clipNames.length);
			animation.Play(clipNames[pick] as string);
		
			foreach  (AnimationState state in animation)
			{
				if  (state.name == (string)clipNames[pick])
				{
					state.speed = UnityEngine.Random.Range(0.8f, 1.2f);
					// Starts the chosen clip at a random point between 0.1 seconds and its full
					// length, so copies of the same object don't play in step.
					state.time = UnityEngine.Random.Range(0.1f, state.length);
					break;
				}
			}
		}
		
		if (transform.tag == "MiniAlga" || transform.tag == "Starfish" || transform.name == "Crab Parent")
		{
			Vector3 angles = transform.parent.localEulerAngles;
			angles.x = UnityEngine.Random.Range(-3f, 3f);
			// Only x is replaced: the parent keeps its other angles and coordinates, and gets a
			// tilt within ±3 degrees and an x position within ±18.
			transform.parent.localEulerAngles = angles;
			
			Vector3 position = transform.parent.position;
			position.x = UnityEngine.Random.Range(-18f, 18f);
			transform.parent.position = position;
		}
		
		// Destroys only this component: the object and the values it was given stay, and the work
		// runs just once.
		Destroy (this);
	}
}
