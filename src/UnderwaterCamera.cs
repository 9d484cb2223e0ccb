/*
 * Prepares the underwater camera's audio. Start clears the static isUnderwater flag and sets each
 * listed source's volume from the effects setting, halving it for sources named "ElectricSound" or
 * "WindLoop". For example, an effects volume of 0.8 gives those two sources 0.4.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class UnderwaterCamera : MonoBehaviour
{
    public Transform outerSea;
    public Transform innerSea;
    public Transform seaWalls;
    public Transform underWaterSparks;
    public AudioSource windLoopAS;
    public AudioSource waterSplash;
    public AudioClip windLoop;
    public AudioSource[] audioSourcesControl;
    public AudioClip underWaterLoop;
    [NonSerialized] public static bool isUnderwater;
    public HUDBehaviour HUD;

    public virtual void Start()
    {
        isUnderwater = false;
        for (int index = 0; index < audioSourcesControl.Length; ++index)
        {
            string sourceName = audioSourcesControl[index].name;
            if (sourceName == "ElectricSound" || sourceName == "WindLoop")
                audioSourcesControl[index].audio.volume = GUISettingss.volumeFX * 0.5f;
            else
                audioSourcesControl[index].audio.volume = GUISettingss.volumeFX;
        }
    }
}
