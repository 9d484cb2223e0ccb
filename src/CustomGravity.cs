/*
 * On start, sets the scene-wide gravity to 9.8 along negative x, then logs it every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class CustomGravity : MonoBehaviour
{
    public Transform relativeGravity;

    public virtual void Start()
    {
        Physics.gravity = new Vector3(- 9.8f, 0, 0);
    }

    public virtual void  Update()
    {
        Debug.Log(Physics.gravity);
    }
}
