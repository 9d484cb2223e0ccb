using System;
using UnityEngine;

[Serializable]
public class UnderwaterWaves : MonoBehaviour
{
    public float waveX;

    public virtual void Update()
    {
        waveX = 0.05f * Mathf.Sin(Time.time * 1f);
        float num = waveX;
        Vector2 mainTextureOffset = renderer.material.mainTextureOffset;
        mainTextureOffset.x = num;
        renderer.material.mainTextureOffset = mainTextureOffset;
    }
}
