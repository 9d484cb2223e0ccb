/*
 * Holds one shark object reference and has no behaviour of its own.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SharkExtras : MonoBehaviour{
	public GameObject shark;
}
