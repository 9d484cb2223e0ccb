/*
 * Gates play on an unlocked state or a coin balance. Update watches the static movescounter. When
 * it changes to a positive value with neither unlock nor coins, play is stopped and the About
 * level loads after three seconds. On the first move with coins and no charge yet,
 * checkPPPRegister posts to a server and compares the returned id with the device's MAC address.
 * If the balance is positive, it posts to a second address and takes one coin locally.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TrialControl : MonoBehaviour
{
    [NonSerialized] public static int movescounter;
    public AudioClip koin;
    private int prevmovcount;

    public virtual void Start()
    {
        GUIAbout.coincharged = false;
        movescounter = 0;
        prevmovcount = 0;
    }

    public virtual void Update()
    {
        // Comparing with prevmovcount handles each change of the counter only once.
        if (movescounter > 0 && prevmovcount != movescounter)
        {
            if (GUIAbout.unlocked || GUIAbout.koins > 0)
            {
                // The charge is attempted only on the first move and only while no coin has been
                // charged.
                if (!GUIAbout.coincharged && GUIAbout.koins > 0 && movescounter == 1)
                    StartCoroutine_Auto(checkPPPRegister());
            }
            else
            {
                movescounter = 0;
                StartCoroutine_Auto(DelayedStop());
            }
        }

        prevmovcount = movescounter;
    }

    public virtual IEnumerator DelayedStop()
    {
        yield return new WaitForSeconds(3f);
        Application.LoadLevel("About");
    }

    public virtual IEnumerator checkPPPRegister()
    {
        string theresult = null;
        int tempkoins = 0;
        WWWForm myform = new WWWForm();
        myform.AddField("id", "null");
        myform.AddField("Key", PlayIntroSound.thecode);
        WWW macaddress_post = new WWW(GUIAbout.thepaddress, myform);
        yield return macaddress_post;
        string[] lines;
        if (!string.IsNullOrEmpty(macaddress_post.error))
        {
            theresult = "Error";
        }
        else
        {
            theresult = macaddress_post.text;
            if (theresult != null && theresult != string.Empty)
            {
                theresult = theresult.Replace("<br", string.Empty);
                // The reply is read as fields separated by ">" once "<br" is removed:
                // "a<br>b<br>3" becomes ["a","b","3"], giving id "b" and 3 coins.
                lines = theresult.Split(">"[0]);
                theresult = lines[1];
                tempkoins = UnityBuiltins.parseInt(lines[2]);
            }
        }

        // Retried once after two seconds when the first reply left no result.
        if (theresult == null)
        {
            yield return new WaitForSeconds(2f);
            macaddress_post = new WWW(GUIAbout.thepaddress, myform);
            yield return macaddress_post;
            if (!string.IsNullOrEmpty(macaddress_post.error))
            {
                theresult = "Error";
            }
            else
            {
                theresult = macaddress_post.text;
                if (theresult != null && theresult != string.Empty)
                {
                    theresult = theresult.Replace("<br", string.Empty);
                    lines = theresult.Split(">"[0]);
                    theresult = lines[1];
                    tempkoins = UnityBuiltins.parseInt(lines[2]);
                }
            }
        }

        if (theresult == "Error")
            GUIAbout.koins = 0;
        if (theresult == GUIAbout.getMacAddress())
        {
            if (tempkoins < 1)
            {
                GUIAbout.koins = 0;
            }
            else
            {
                myform = new WWWForm();
                myform.AddField("id", "null");
                myform.AddField("Key", PlayIntroSound.thecode);
                macaddress_post = new WWW(GUIAbout.theppaddress, myform);
                yield return macaddress_post;
                if (string.IsNullOrEmpty(macaddress_post.error))
                {
                    // The local balance drops only if the second post succeeds; otherwise
                    // coincharged stays false.
                    GUIAbout.koins = tempkoins - 1;
                    GUIAbout.coincharged = true;
                    audio.clip = koin;
                    audio.volume = GUISettingss.volumeFX;
                    audio.Play();
                }
            }
        }
    }

    public virtual void Main()
    {
    }
}
