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
            float num = offset;
            mainTextureOffset = transform.renderer.material.mainTextureOffset;
            mainTextureOffset.y = num;
            transform.renderer.material.mainTextureOffset = mainTextureOffset;
        }
        else if (transform.name == "Nubes")
        {
            float num = offset;
            mainTextureOffset = transform.renderer.materials[2].mainTextureOffset;
            mainTextureOffset.x = num;
            transform.renderer.materials[2].mainTextureOffset = mainTextureOffset;
        }

        offset += offsetIncrements;
    }
}
