/*
 * While vertical input is nonzero, crossfades to "Idle 1" and moves forward along its own axis at
 * one unit per second.
 */
using System;
using UnityEngine;

[Serializable]
public class OthersTrigger : MonoBehaviour
{
    public virtual void Update()
    {
        if (Input.GetAxis("Vertical") != 0)
        {
            this.animation.CrossFade("Idle 1");
            this.transform.Translate(Vector3.forward * Time.deltaTime);
        }
    }
}
