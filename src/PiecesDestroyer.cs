/*
 * A trigger that destroys pieces entering it and counts Fish_1 pieces in the static uneatenFishes,
 * which Start resets to 0. Objects tagged Respawn are ignored.
 */
using System;
using UnityEngine;

[Serializable]
public class PiecesDestroyer : MonoBehaviour
{
    [NonSerialized]
    public static int uneatenFishes;

    public virtual void Start()
    {
        PiecesDestroyer.uneatenFishes = 0;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Respawn")
        {
            // A coast piece that has siblings is destroyed alone, while the last one destroys its
            // parent; the checks below still run for coast objects.
            if (other.tag == "coast")
            {
                if (other.transform.parent.childCount > 1)
                {
                    GameObject.Destroy(other.gameObject);
                }
                else
                {
                    GameObject.Destroy(other.transform.parent.gameObject);
                }
            }

            if (other.transform.parent == null)
            {
                GameObject.Destroy(other.gameObject);
            }
            else if (other.transform.parent.name != "Mar" && other.transform.parent.name != "AnimalsCOG" && other.tag != "coast")
            {
                if (other.tag == "Fish_1")
                {
                    PiecesDestroyer.uneatenFishes++;
                }

                GameObject.Destroy(other.transform.parent.gameObject);
            }
            else
            {
                GameObject.Destroy(other.gameObject);
            }
        }
    }
}
