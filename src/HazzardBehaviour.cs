/*
 * Drives one hazard creature or boat. It picks the hazard's animations, moves it, and reacts to
 * named callbacks that enable colliders, spawn splash effects, play sounds and apply the player's
 * death. Start looks up the camera's audio children, and finds the player and GameInfo by tag. It
 * also removes a crab piece that starts near another hazard or has a coast beside it. Most moves
 * and destroys act on the grandparent, this.transform.parent.parent, so the hierarchy must be at
 * least that deep. For boats, BoatStart tweens toward boatPositions[boatPosNum], and iTween's
 * oncomplete calls BoatEnd, which flips that index.
 */
using System;
using UnityEngine;

[Serializable]
public class HazzardBehaviour : MonoBehaviour
{
    public Transform[] boatPositions;

    public Transform hazardRoot;

    public Transform particleRot;

    public int boatPosNum;

    public float sharkMoveDuration;

    public UnityScript.Lang.Array anims;

    public AnimationClip[] animClips;

    public AnimationClip[] animLigthClips;

    public GameObject waterSplashParticleUp;

    public GameObject waterSplashParticleDown;

    public Collider[] colliders;

    public AudioSource waterSplashAudio;

    public AudioSource waterRunAudio;

    public bool deadFlag;

    public PlayerController PC;

    public GameInfo GI;

    public HazzardBehaviour()
    {
        // Used as the tween time, in seconds, when the shark follows the player in Update.
        this.sharkMoveDuration = 1;
        this.anims = new UnityScript.Lang.Array();
    }

    public virtual void Start()
    {
        this.waterSplashAudio = (AudioSource) UnityEngine.Camera.main.transform.Find("SharkWaterSplash").GetComponent(typeof(AudioSource));
        this.waterRunAudio = (AudioSource) UnityEngine.Camera.main.transform.Find("WaterRun").GetComponent(typeof(AudioSource));
        // Only BOAT and CRAB start on a random clip; the int Random.Range excludes its upper
        // bound, so any index of animClips can be picked, and an empty array throws.
        if (this.gameObject.name == "BOAT" || this.transform.name == "CRAB")
        {
            if (this.gameObject.name == "BOAT")
            {
                this.audio.volume = GUISettingss.volumeFX;
            }
            this.animation.Play(this.animClips[UnityEngine.Random.Range(0, this.animClips.Length)].name);
        }
        this.PC = (PlayerController) GameObject.FindGameObjectWithTag("Rusty").GetComponent(typeof(PlayerController));
        this.GI = (GameInfo) GameObject.FindGameObjectWithTag("GameInfo").GetComponent(typeof(GameInfo));
        // When the game is not rated M, the shark switches to its light idle.
        if (!GameInfo.isRated_M && this.gameObject.name == "Tiburon")
        {
            this.animation.Play("Tiburon Idle 1 Light");
        }

        // If the crab's 5-unit sphere overlaps any collider tagged Hazard, the crab destroys its
        // grandparent and stops scanning at the first match.
        if (this.transform.name == "CRAB")
        {
            Collider[] nearbyColliders = Physics.OverlapSphere(this.transform.position, 5);
            int index = 0;
            while (index < nearbyColliders.Length)
            {
                if (nearbyColliders[index].tag == "Hazard")
                {
                    GameObject.Destroy(this.transform.parent.parent.gameObject);
                    break;
                }

                index++;
            }
        }

        if (this.transform.name == "CRAB")
        {
            RaycastHit _groundHit;
            _groundHit = new RaycastHit();
            // The left ray runs only if the right ray hits nothing, so a right-side hit on
            // anything other than the coast means the left side is never checked.
            if (Physics.Raycast(this.transform.position, this.transform.right * 1000, out _groundHit) || Physics.Raycast(this.transform.position, - this.transform.right * 1000, out _groundHit))
            {
                if (_groundHit.transform.tag == "coast")
                {
                    GameObject.Destroy(this.transform.parent.parent.gameObject);
                }
            }
        }
    }

    public virtual void Update()
    {
        // When the player's pos is 6 or more and horizontal input is held, the running move is
        // stopped and the grandparent is tweened linearly to the player's current x. Because this
        // restarts every frame, the shark keeps chasing the latest x.
        if (this.transform.name == "SHARK" && this.PC.pos >= 6 && Input.GetAxis("Horizontal") != 0)
        {
            iTween.Stop(this.gameObject, "MoveTo");
            Boo.Lang.Hash moveArgs;
            moveArgs = new Boo.Lang.Hash();
            moveArgs.Add("x", this.PC.transform.position.x);
            moveArgs.Add("time", this.sharkMoveDuration);
            moveArgs.Add("easetype", "linear");
            iTween.MoveTo(this.transform.parent.parent.gameObject, moveArgs);
        }
    }

    public virtual void AnimTrigger()
    {
        // Setting the grandparent's parent to null makes the grandparent a scene root, so it stops
        // moving with whatever held it.
        this.transform.parent.parent.parent = null;
    }

    public virtual void RandomAnim()
    {
        // At pos 5 or below, a random clip is chosen from the rated or light set; above 5, the
        // first clip of that set is always used.
        if (this.PC.pos <= 5)
        {
            this.animation.Stop();
            if (GameInfo.isRated_M)
            {
                this.animation.CrossFade(this.animClips[UnityEngine.Random.Range(0, this.animClips.Length)].name);
            }
            else
            {
                this.animation.CrossFade(this.animLigthClips[UnityEngine.Random.Range(0, this.animLigthClips.Length)].name);
            }
        }
        else if (GameInfo.isRated_M)
        {
            this.animation.CrossFade(this.animClips[0].name);
        }
        else
        {
            this.animation.CrossFade(this.animLigthClips[0].name);
        }
    }

    public virtual void JawTriggerEnabler()
    {
        // Each enabler finds a child by a fixed path; if that path is absent, Find returns null
        // and the collider access throws.
        this.transform.Find("SHARK (Root)/Cabeza/Mandibula A").collider.enabled = true;
    }

    public virtual void BoingEnabler()
    {
        this.transform.Find("SHARK (Root)/Cabeza/Nariz").collider.enabled = true;
    }

    public virtual void WhaleTailEnabler()
    {
        this.transform.Find("Root (Ballena)/Spine 1/Spine 2/Spine 3/Cola Der 1/Cola Der 2").collider.enabled = true;
    }

    public virtual void WhaleNoseEnabler()
    {
        this.transform.Find("Root (Ballena)/Cabeza/Nariz").collider.enabled = true;
    }

    public virtual void WhaleWaterEnabler()
    {
        // Also shows the vertical splash and plays the run sound at full volume; WhaleWaterRunEnd
        // later fades that volume to 0 over half a second.
        this.transform.Find("Root (Ballena)/Cabeza/Agua 1").collider.enabled = true;
        this.transform.Find("Root (Ballena)/Cabeza/VerticalSplash").gameObject.SetActive(true);
        this.waterRunAudio.volume = 1;
        this.waterRunAudio.Play();
    }

    public virtual void WhaleWaterRunEnd()
    {
        Boo.Lang.Hash audioArgs;
        audioArgs = new Boo.Lang.Hash();
        audioArgs.Add("volume", 0);
        audioArgs.Add("time", 0.5f);
        iTween.AudioTo(this.waterRunAudio.gameObject, audioArgs);
    }

    public virtual void BottomDeadEnd()
    {
        this.animation.Stop();
        this.animation.CrossFade("SHARK Attack Bottom Idle (gore)");
        // deadFlag lets only the first of the three dead-end callbacks ragdoll the player and
        // apply the -1 energy and air changes; later calls still crossfade to their gore idle.
        if (!this.deadFlag)
        {
            this.PC.RagdollEnabler();
            this.PC.food_hazards = true;
            this.PC.HUD.EnergySystem(-1);
            this.PC.HUD.AirFragmentLoss(-1);
            this.deadFlag = true;
        }
    }

    public virtual void MiddleDeadEnd()
    {
        this.animation.Stop();
        this.animation.CrossFade("SHARK Attack Middle Idle (gore)");
        if (!this.deadFlag)
        {
            this.PC.RagdollEnabler();
            this.PC.food_hazards = true;
            this.PC.HUD.EnergySystem(-1);
            this.PC.HUD.AirFragmentLoss(-1);
            this.deadFlag = true;
        }
    }

    public virtual void HighDeadEnd()
    {
        this.animation.Stop();
        this.animation.CrossFade("SHARK Attack High Idle (gore)");
        if (!this.deadFlag)
        {
            this.PC.RagdollEnabler();
            this.PC.food_hazards = true;
            this.PC.HUD.EnergySystem(-1);
            this.PC.HUD.AirFragmentLoss(-1);
            this.deadFlag = true;
        }
    }

    public virtual void OctopusEneabler()
    {
        this.transform.Find("Octopus (Root)").collider.enabled = true;
    }

    public virtual void WaterSplashUp()
    {
        GameObject waterSplashObjUp;
        // The splash spawns at the grandparent's position, is reparented under particleRot and
        // takes its rotation, then is shifted by hazardRoot's local x. For example, a local x of 2
        // with hazardRoot at 3 ends at 5.
        waterSplashObjUp = (GameObject) UnityEngine.Object.Instantiate(this.waterSplashParticleUp, this.transform.parent.parent.position, this.transform.parent.parent.localRotation);
        waterSplashObjUp.transform.parent = this.particleRot;
        waterSplashObjUp.transform.rotation = this.particleRot.rotation;
        Vector3 splashPosition = waterSplashObjUp.transform.localPosition;
        splashPosition.x += this.hazardRoot.localPosition.x;
        waterSplashObjUp.transform.localPosition = splashPosition;
    }

    public virtual void WaterSplashDown()
    {
        GameObject waterSplashObjDown;
        waterSplashObjDown = (GameObject) UnityEngine.Object.Instantiate(this.waterSplashParticleDown, this.transform.parent.parent.position, this.transform.parent.parent.localRotation);
        waterSplashObjDown.transform.parent = this.particleRot;
        waterSplashObjDown.transform.rotation = this.particleRot.rotation;
        Vector3 splashPosition = waterSplashObjDown.transform.localPosition;
        splashPosition.x += this.hazardRoot.localPosition.x;
        waterSplashObjDown.transform.localPosition = splashPosition;
    }

    public virtual void WaterSplashSound()
    {
        this.waterSplashAudio.Play();
    }

    public virtual void BoatStart()
    {
        Boo.Lang.Hash moveArgs;
        moveArgs = new Boo.Lang.Hash();
        moveArgs.Add("position", this.boatPositions[this.boatPosNum].localPosition);
        // islocal makes iTween read the target in the parent's space, which matches the
        // localPosition passed above.
        moveArgs.Add("islocal", true);
        moveArgs.Add("time", 2);
        moveArgs.Add("oncomplete", "BoatEnd");
        moveArgs.Add("easetype", "easeInOutQuart");
        iTween.MoveTo(this.gameObject, moveArgs);
    }

    public virtual void BoatEnd()
    {
        // BoatEnd runs as BoatStart's oncomplete and toggles between 0 and 1, so only
        // boatPositions[0] and [1] are used. Calling Start then replays a random boat clip and
        // refreshes the lookups.
        if (this.boatPosNum == 0)
        {
            this.boatPosNum = 1;
        }
        else
        {
            this.boatPosNum = 0;
        }

        this.Start();
    }
}
