/*
 * Fades a particle animator's five color keys to transparent once fadeIt is set, then removes this
 * component. Update starts five iTween value tweens of 0.1 seconds, each reporting to
 * AlphaChanger, which writes the same alpha to all five keys and assigns the array back. Only the
 * third tween's completion calls DestroyThis.
 */
using System;
using UnityEngine;

[Serializable]
public class ToxicGasAlpha : MonoBehaviour
{
    public bool fadeIt;
    public ParticleAnimator PA;
    public Color[] PC;

    public virtual void Start()
    {
        PA = (ParticleAnimator)GetComponent(typeof(ParticleAnimator));
        // The cached color array must hold at least five entries for Update and AlphaChanger.
        PC = PA.colorAnimation;
    }

    public virtual void Update()
    {
        if (fadeIt)
        {
            iTween.ValueTo(gameObject, new Boo.Lang.Hash() { { "from", PC[0].a }, { "to", 0 }, { "time", 0.1f }, { "onupdate", "AlphaChanger" } });
            iTween.ValueTo(gameObject, new Boo.Lang.Hash() { { "from", PC[1].a }, { "to", 0 }, { "time", 0.1f }, { "onupdate", "AlphaChanger" } });
            iTween.ValueTo(gameObject, new Boo.Lang.Hash() { { "from", PC[2].a }, { "to", 0 }, { "time", 0.1f }, { "onupdate", "AlphaChanger" }, { "oncomplete", "DestroyThis" } });
            iTween.ValueTo(gameObject, new Boo.Lang.Hash() { { "from", PC[3].a }, { "to", 0 }, { "time", 0.1f }, { "onupdate", "AlphaChanger" } });
            iTween.ValueTo(gameObject, new Boo.Lang.Hash() { { "from", PC[4].a }, { "to", 0 }, { "time", 0.1f }, { "onupdate", "AlphaChanger" } });
            // Clearing the flag keeps the tweens from being restarted every frame.
            fadeIt = false;
        }
    }

    public virtual void AlphaChanger(float valueTo)
    {
        PC[0].a = valueTo;
        PC[1].a = valueTo;
        PC[2].a = valueTo;
        PC[3].a = valueTo;
        PC[4].a = valueTo;
        // The array is assigned back so the animator picks up the new alphas.
        PA.colorAnimation = PC;
    }

    public virtual void DestroyThis()
    {
        // Destroys only this component; the game object and its particles remain.
        Destroy(this);
    }
}
