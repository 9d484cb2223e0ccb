/*
 * Scrolls a texture each frame by adding offsetIncrements to offset. The object named "TOXIC
 * WASTE" gets the vertical offset of its main material, and "Nubes" gets the horizontal offset of
 * its third material. Other names only advance offset.
 */
using System;
using UnityEngine;

[Serializable]
public class ToxicOffset : MonoBehaviour
{
    public float offset;
    public float offsetIncrements;

    public virtual void Update()
    {
        Vector2 mainTextureOffset;
        if (transform.name == "TOXIC WASTE")
        {
            mainTextureOffset = transform.renderer.material.mainTextureOffset;
            mainTextureOffset.y = offset;
            transform.renderer.material.mainTextureOffset = mainTextureOffset;
        }
        else if (transform.name == "Nubes")
        {
            mainTextureOffset = transform.renderer.materials[2].mainTextureOffset;
            mainTextureOffset.x = offset;
            transform.renderer.materials[2].mainTextureOffset = mainTextureOffset;
        }

        offset += offsetIncrements;
    }
}
