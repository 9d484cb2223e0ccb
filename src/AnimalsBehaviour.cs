/*
 * Each frame, casts a forward ray and moves the parent object sideways on the first Hazard hit. It
 * moves the parent back when a Finish hit follows. Objects tagged Fish_1 also circle aroundPoint.
 * stopRaycast links the two hits, so the return move only happens after an evasion.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class AnimalsBehaviour : MonoBehaviour
{
    private float originalPosition;

    public float rayDistance = 10;

    public float evadeTime = 1;

    public Transform aroundPoint;

    public bool stopRaycast = false;

    public virtual void  Update()
    {
        RaycastHit hit = new RaycastHit();
        Ray ray = new Ray(transform.position, transform.forward);

        // Orbits at 50 degrees per second, in the negative direction, about this object's own up
        // axis.
        if (transform.tag == "Fish_1")
            transform.RotateAround(aroundPoint.position, transform.up, -50 * Time.deltaTime);

        if (Physics.Raycast(ray, out hit, rayDistance))
        {
            if (hit.transform.tag == "Hazard" && !stopRaycast)
            {
                // This is set before the moves, so later frames that still hit the same hazard
                // don't start a second evasion.
                stopRaycast = true;

                // A parent at x 0 takes only the second branch. Both keep the local x that
                // Finish moves back to.
                if ((transform.parent.position.x > 0 || hit.transform.position.x >= 0) && transform.parent.position.x != 0)
                {                    
                    originalPosition = transform.parent.localPosition.x;                    

                    // No islocal is given, so the parent moves to world x 0.
                    iTween.MoveTo(transform.parent.gameObject, new Hash { { "x", 0 }, { "time", evadeTime } });
                }
                if (transform.parent.position.x == 0)
                {
                    originalPosition = transform.parent.localPosition.x;

                    // A parent already at world x 0 moves instead to local x 6.
                    iTween.MoveTo(transform.parent.gameObject, new Hash { { "x", 6 }, { "time", evadeTime }, { "islocal", true } });
                }

            }
            // This runs on every frame the Finish object is hit, so the return move can be issued
            // again each frame.
            if (hit.transform.tag == "Finish" && stopRaycast)
            {
                Debug.Log("Finish");

                iTween.MoveTo(transform.parent.gameObject, new Hash { { "x", originalPosition }, { "time", evadeTime }, { "islocal", true } });
            }

        }
    }
}
