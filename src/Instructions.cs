using System;
using UnityEngine;

[Serializable]
public class Instructions : MonoBehaviour
{
    public Texture2D instructions;

    [NonSerialized]
    public static bool showInst;

    private int maxwidth;

    private int maxheight;

    public virtual void Start()
    {
        Instructions.showInst = GUISettingss.showInstructions;
    }

    public virtual void OnGUI()
    {
        // Narrow screens scale the GUI down by width / widthLimit and keep the aspect ratio; e.g.
        // 800x480 with a limit of 1000 gives scale 0.8 and a virtual height of 600.
        if (UnityEngine.Screen.width < GUISettingss.widthLimit)
        {
            UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0f, new Vector3(0f, 1f, 0f)), new Vector3(1f * UnityEngine.Screen.width / GUISettingss.widthLimit, 1f * UnityEngine.Screen.width / GUISettingss.widthLimit, 1f));
            this.maxwidth = GUISettingss.widthLimit;
            this.maxheight = GUISettingss.widthLimit * UnityEngine.Screen.height / UnityEngine.Screen.width;
        }
        else
        {
            this.maxwidth = UnityEngine.Screen.width;
            this.maxheight = UnityEngine.Screen.height;
        }

        if (Instructions.showInst)
        {
            UnityEngine.GUI.Label(new Rect(this.maxwidth * 0.5f - 512, this.maxheight * 0.5f - 256, 1024f, 512f), this.instructions);
        }
    }

    public virtual void Update()
    {
        // && binds tighter, so this runs on any key while shown, or on the first frame when
        // instructions are off in settings; either way it then turns this script off.
        if (Instructions.showInst && Input.anyKeyDown || !GUISettingss.showInstructions)
        {
            HUDBehaviour hud = (HUDBehaviour) GameObject.FindGameObjectWithTag("HUD").GetComponent(typeof(HUDBehaviour));
            GameObject songVoice = UnityEngine.Camera.main.transform.Find("SongVoice").gameObject;
            hud.EnableHUD();
            // The song restarts only when stopped, so one already playing is not cut off.
            if (!songVoice.animation.isPlaying)
            {
                songVoice.animation.Rewind();
                songVoice.animation.Play();
            }

            Instructions.showInst = false;
            enabled = false;
        }
    }
}
