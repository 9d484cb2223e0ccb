/*
 * Plays an intro movie with its audio, loads saved settings into the shared GUISettingss statics,
 * then loads the "Game" scene. Start clears allchecks and starts the InitializeGame coroutine,
 * which sets allchecks back to true one second later. Update loads the scene only once the movie
 * and the audio have both stopped and allchecks is true, so the intro always lasts at least one
 * second.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AppStoreIntro : MonoBehaviour
{
    public MovieTexture MyVideoTexture;

    public bool lite;

    [NonSerialized]
    public static bool allchecks;

    public virtual void Start()
    {
        AppStoreIntro.allchecks = false;
        GUIAbout.macappstore = true;
        this.StartCoroutine(InitializeGame());
    }

    public virtual IEnumerator InitializeGame()
    {
        if (!this.MyVideoTexture.isPlaying)
        {
            this.MyVideoTexture.Play();
            this.audio.Play();
        }

        // A preference that was never saved falls back to the given default, and an int flag
        // counts as true only when it equals 1.
        GUISettingss.volumeFX = PlayerPrefs.GetFloat("VolumeFX", 1f);
        GUISettingss.volumeBG = PlayerPrefs.GetFloat("VolumeBG", 0.5f);
        GUISettingss.selectionLevel = PlayerPrefs.GetInt("Level", 0);
        GUISettingss.xRated = PlayerPrefs.GetInt("xRated", 0) == 1;
        GUISettingss.relaxMode = PlayerPrefs.GetInt("relaxMode", 0) == 1;
        GUISettingss.fasterRender = PlayerPrefs.GetInt("fasterRender", 0) == 1;
        GUISettingss.showInstructions = PlayerPrefs.GetInt("Instructions", 1) == 1;
        GUISettingss.lite = this.lite;
        yield return new WaitForSeconds(1);
        GUIAbout.unlocked = !this.lite;
        AppStoreIntro.allchecks = true;
    }

    public virtual void Update()
    {
        if (!this.MyVideoTexture.isPlaying && !this.audio.isPlaying && AppStoreIntro.allchecks)
        {
            Application.LoadLevel("Game");
        }
    }

    public virtual void OnGUI()
    {
        UnityEngine.GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0f, new Vector3(0f, 1f, 0f)), new Vector3(1f * UnityEngine.Screen.width / GUISettingss.widthLimit, 1f * UnityEngine.Screen.width / GUISettingss.widthLimit, 1f));
        // With a widthLimit of 1024 on a 2048x1536 screen, the scale is 2 and localHLimit is 768,
        // so the 600x400 box sits at (212, 184), centred in the scaled space.
        int localHLimit = GUISettingss.widthLimit * UnityEngine.Screen.height / UnityEngine.Screen.width;
        UnityEngine.GUI.Box(new Rect(GUISettingss.widthLimit / 2 - 300, localHLimit / 2 - 200, 600f, 400f), this.MyVideoTexture);
    }
}
