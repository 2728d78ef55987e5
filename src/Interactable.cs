/*
 * Base class for objects that the camera's Interact press calls through Interact.
 */
using UnityEngine;

public abstract class Interactable : MonoBehaviour
{

    public abstract void Interact();
}
