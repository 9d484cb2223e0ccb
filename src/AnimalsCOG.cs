/*
 * Spins the object about its local x axis, at xRotation degrees per second, reversed.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimalsCOG : MonoBehaviour
{
    public float xRotation;

    public virtual void  Update()
    {
        transform.Rotate(- xRotation * Time.deltaTime, 0, 0);
    }
}
