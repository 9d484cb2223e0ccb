/*
 * Sways the material's horizontal texture offset between -0.05 and 0.05 along a sine of time, one
 * cycle about every 6.28 seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class UnderwaterWaves : MonoBehaviour
{
    public float waveX;

    public virtual void Update()
    {
        waveX = 0.05f * Mathf.Sin(Time.time * 1f);
        Vector2 mainTextureOffset = renderer.material.mainTextureOffset;
        mainTextureOffset.x = waveX;
        renderer.material.mainTextureOffset = mainTextureOffset;
    }
}
