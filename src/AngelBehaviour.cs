/*
 * Sets the shared GameInfo.canShowGameOver flag to true whenever AngelEnabled is called.
 */
using System;
using UnityEngine;

[Serializable]
public class AngelBehaviour : MonoBehaviour
{
    public virtual void AngelEnabled()
    {
       GameInfo.canShowGameOver = true;
    }
}
