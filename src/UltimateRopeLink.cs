/*
 * A component that holds one inspector flag, ExtensibleKinematic, which defaults to false.
 */
using UnityEngine;

public class UltimateRopeLink : MonoBehaviour
{

    public bool ExtensibleKinematic = false;
}
