/*
 * Stores a render queue value, 2000 by default; nothing here applies it.
 */
using UnityEngine;
using System;

[System.Serializable]
public class RenderQueue : MonoBehaviour{
	public int renderQueue = 2000;
}
