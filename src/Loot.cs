/*
 * Collected on first interaction: the collider is removed, physics is frozen, the object shrinks
 * over 0.1 seconds, and it is destroyed at 0.12 seconds. locked blocks repeat calls in between.
 */
using UnityEngine;

public class Loot : Interactable
{
    bool locked;
    Collider col;
    Rigidbody rig;

    private void Awake() {
        col = GetComponent<Collider>();
        rig = GetComponent<Rigidbody>();

    }



    public override void Interact() {
        if (!locked) {
            locked = true;
            Destroy(col);
            rig.isKinematic = true;
            LeanTween.scale(gameObject, new Vector3(0.1f, 0.1f, 0.1f), 0.1f);
            Destroy(gameObject,0.12f);
        }
	}
}
