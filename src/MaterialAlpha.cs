using System;
using UnityEngine;

/// <summary>
/// The full opacity of a horizon wall's materials, 0 to 255; DayCycle fades the walls up to it.
/// </summary>
[Serializable]
public class MaterialAlpha : MonoBehaviour
{
    public float alpha = 255;
}
