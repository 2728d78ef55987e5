// Stand-in for the UltimateRope package: the component type that Headphones.rope names. It draws no rope.
using UnityEngine;

public class UltimateRope : MonoBehaviour
{
}
