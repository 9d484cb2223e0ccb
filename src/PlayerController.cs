/*
 * Holds the player bird's state in a level: a slot index into rustyPositions, eaten and coin
 * counters, move and camera timing, and many inspector-set scene references. Start puts the player
 * in slot 4, resets the static lives, kill, invincibility and coin values, freezes every ragdoll
 * joint's rigidbody, and finds the sea and HUD components by tag. Unless killed, OnMoveEnd picks a
 * swim or glide animation by slot and clears the move flags. RagdollEnabler releases the frozen
 * rigidbodies, RustyHitRewind tweens back to the current slot, and AnimSpeedSync derives animation
 * speed from moveTime.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Index into rustyPositions; slots 6 to 8 play the swimming animation in OnMoveEnd.
    /// </summary>
    public int pos;

    public int prevPos;
    /// <summary>
    /// Static and so shared across instances; Start resets it to 0.
    /// </summary>
    public static int coins;

    public int greenEaten;

    public int yellowEaten;

    public int redEaten;
    /// <summary>
    /// Start overwrites this initial 3 with 1.
    /// </summary>
    public static int rustyLives = 3;
    public int pufferEaten;
    public int fishesEaten;
    /// <summary>
    /// AnimSpeedSync reads this; 0.5 gives normal animation speed.
    /// </summary>
    public float moveTime = 0.5f;

    public float cameraMoveTime = 1.5f;
    public float respawnTime;

    public float respawnRate = 5f;
    public int leftBuffer = 1;

    public int rightBuffer = 1;

    public int upBuffer = 1;

    public int downBuffer = 1;

    public float nextFlap;

    public float flapRate;

    public float fadeTime = 0.5f;
    public string cameraLandEase;

    public bool moveEnd = true;

    public bool isMoving;
    public static bool killed;

    public static bool isInvincible;

    public bool speedTest;

    public bool bufferUsed;

    public bool food_hazards;

    public bool boing;

    public bool fromUp;

    public bool fromLeft;

    public bool fromRight;

    public bool belowDead;

    public bool middleDead;

    public bool highDead;

    public bool endShake = true;

    public bool isShark;

    public bool isOcto;

    private bool eaten;
    public static bool isJelly;
    public Transform rustyAnimation;

    public Transform[] rustyPositions;

    public SeaBehaviour sea;

    public Transform attackerPosition;

    public Transform cameraTopPos;

    public Transform cameraMidPos;

    public Transform cameraBottomPos;

    public Transform rustyBoingPos;

    public Transform seaWallA;

    public Transform seaWallB;

    public Transform seaWallC;

    public Transform deathCamLow;

    public Transform deathCamMid;

    public Transform deathCamHigh;

    public Transform killCamXpos;

    public Transform waterSplasher;

    public GameObject explotion;

    public GameObject[] rustyFeathers;

    public GameObject rustyWaterSplashIn;

    public GameObject rustyWaterSplashOut;

    public GameObject rustyBubbles;

    public GameObject seaWave;

    public GameObject rustyAngel;

    public GameObject angelPuff;

    public AudioSource coinSound;

    public AudioSource coinSound2;

    public AudioSource eatSound;

    public AudioSource hitSound;

    public AudioSource electricSound;

    public AudioSource rustyAngelSound;

    public AnimationClip[] rustyAnims;

    /// <summary>
    /// Filled in Start with every CharacterJoint in the children.
    /// </summary>
    public UnityEngine.Component[] ragdollJoints;

    public HUDBehaviour HUD;

    public virtual void Start()
    {
        transform.position = rustyPositions[4].position;
        pos = 4;
        rustyLives = 1;
        killed = false;
        isInvincible = false;
        coins = 0;
        ragdollJoints = GetComponentsInChildren(typeof(CharacterJoint));
        foreach (Component joint in ragdollJoints)
        {
            // Kinematic and without gravity, the ragdoll follows the animation until
            // RagdollEnabler reverses both settings.
            joint.rigidbody.useGravity = false;
            joint.rigidbody.isKinematic = true;
        }
        // Needs objects tagged "COG" and "HUD" that carry these components.
        sea = (SeaBehaviour) GameObject.FindGameObjectWithTag("COG").GetComponent(typeof(SeaBehaviour));
        HUD = (HUDBehaviour) GameObject.FindGameObjectWithTag("HUD").GetComponent(typeof(HUDBehaviour));
    }

    public virtual void OnMoveEnd()
    {
        // A killed player keeps its death state, and the move flags stay set.
        if (!killed)
        {
            if (pos == 6 || pos == 7 || pos == 8)
            {
                rustyAnimation.animation.CrossFade("PELICANO Swimming");
            }
            else
            {
                rustyAnimation.animation.CrossFade("PELICANO Gliding");
            }
            bufferUsed = false;
            moveEnd = true;
            isMoving = false;
        }
    }

    public virtual void RagdollEnabler()
    {
        foreach (Component joint in ragdollJoints)
        {
            joint.rigidbody.useGravity = true;
            joint.rigidbody.isKinematic = false;
        }
    }

    public virtual void RustyHitRewind()
    {
        // Moves back to the current slot's local position over 1.5 seconds at constant speed.
        iTween.MoveTo(gameObject, ( new Boo.Lang.Hash { { "position", rustyPositions[pos].localPosition }, { "time", 1.5f }, { "islocal", true }, { "easetype", "linear" } }));
    }

    public virtual void AnimSpeedSync()
    {
        foreach (AnimationState state in rustyAnimation.animation)
        {
            // Speed is 1.5 minus moveTime: 0.3 gives 1.2, 0.5 gives 1 and 1.0 gives 0.5.
            state.speed = 1 + (0.5f - moveTime);
        }
    }
}
