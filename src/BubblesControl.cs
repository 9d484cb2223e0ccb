/*
 * After each frame, kills emitter particles above y 3 by zeroing their energy.
 */
using System;
using UnityEngine;

[Serializable]
public class BubblesControl : MonoBehaviour
{
    public Transform bubbleKillerPos;

    public virtual void LateUpdate()
    {
        Particle[] prts = GetComponent<ParticleEmitter>().particles;
        for (int i = 0; i < prts.Length; i++)
            if (prts[i].position.y > 3)
                prts[i].energy = 0;
        // The edited array is written back, so the energy changes reach the emitter.
        GetComponent<ParticleEmitter>().particles = prts;
    }
}
