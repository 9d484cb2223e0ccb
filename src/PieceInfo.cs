/*
 * On Awake, copies viableNextPiece into testList and removes entries equal to this piece's own
 * object.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;


[Serializable]
public class PieceInfo : MonoBehaviour
{
    public GameObject[] viableNextPiece;

    public GameObject fishWeb;

    public UnityScript.Lang.Array testList;

    public virtual void Awake()
    {
        this.testList = new UnityScript.Lang.Array((IEnumerable) this.viableNextPiece);
        for (int i = 0; i < this.testList.length; i++)
        {
            if (RuntimeServices.EqualityOperator(this.testList[i], this.gameObject))
            {
                // splice shifts each later entry down by one index.
                this.testList.splice(i, 1);
            }
        }
    }
}
