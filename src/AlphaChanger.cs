/*
 * Defines an Update hook that runs each frame and does nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class AlphaChanger : MonoBehaviour
{
    public virtual void Update()
    {
    }
}
