/*
 * Destroys its own object after any frame in which it has no children left.
 */
using System;
using UnityEngine;

[Serializable]
public class LonelyParent : MonoBehaviour
{
    public virtual void LateUpdate()
    {
        if (this.transform.childCount == 0)
        {
            GameObject.Destroy(this.gameObject);
        }
    }
}
