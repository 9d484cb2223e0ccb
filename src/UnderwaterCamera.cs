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
        int index = 0;
        AudioSource[] audioSourceArray = audioSourcesControl;
        for (int length = audioSourceArray.Length; index < length; ++index)
        {
            string name = audioSourceArray[index].name;
            if (name == "ElectricSound" || name == "WindLoop")
                audioSourceArray[index].audio.volume = GUISettingss.volumeFX * 0.5f;
            else
                audioSourceArray[index].audio.volume = GUISettingss.volumeFX;
        }
    }
}
