using UnityEngine;
using System;

[System.Serializable]
public class Rand : MonoBehaviour{
	/// <summary>
	/// Picks one of the object's animations at random and starts it at a random point and speed, so
	/// copies of the same scenery do not move in step.
	/// </summary>
	public virtual void Start (){
		if  (transform.name == "Algas" || transform.tag == "Fish_1" || transform.name == "Velero") 
		{
			var Animations = new UnityScript.Lang.Array();
			var x = 0;
			foreach  (AnimationState state in animation)
			{
				Animations.Add(state.name);
			}
		
			// The int overload of Random.Range excludes the upper bound, so x is always a valid
			// index when at least one state exists.
			x = UnityEngine.Random.Range(0, Animations.length);
			animation.Play(Animations[x] as string);
		
			foreach  (AnimationState state in animation)
			{
				if  (state.name == (string)Animations[x])
				{
					state.speed = UnityEngine.Random.Range(0.8f, 1.2f);
					// Starting partway through the clip keeps instances from looping together.
					state.time = UnityEngine.Random.Range(0.1f, state.length);
					break;
				}
			}
		}
		
		// Tilts the parent up to 3 degrees and moves it up to 18 units on x, so each placed prop
		// differs.
		if (transform.tag == "MiniAlga" || transform.tag == "Starfish" || transform.name == "Crab Parent")
		{
			float x1 = UnityEngine.Random.Range(-3f, 3f);
			Vector3 angles = transform.parent.localEulerAngles;
			angles.x = x1;
			transform.parent.localEulerAngles = angles;
			
			float x2 = UnityEngine.Random.Range(-18f, 18f);
			Vector3 position = transform.parent.position;
			position.x = x2;
			transform.parent.position = position;
		}
		
		// Removes only this component once the randomisation is done; the GameObject stays.
		Destroy (this);
	}
}
