// Stand-in for the CloudsToy cloud renderer, an outside package: it keeps the four values DayCycle
// sets and draws nothing.
using UnityEngine;

public class CloudsToy : MonoBehaviour
{
    public Color CloudColor;
    public Color MainColor;
    public Color SecondColor;
    public float offset;
}
