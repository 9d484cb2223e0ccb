/*
 * Holds one flag, isCoastSpawner, and has no behaviour of its own.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Respawner : MonoBehaviour{
	public bool isCoastSpawner = false;
}
