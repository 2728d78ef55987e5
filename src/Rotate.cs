/*
 * Toggles a target, or this object, between its starting local rotation and targetRotation with a
 * tween lasting speed seconds, and plays a sound each time. A coroutine blocks further presses
 * until that time passes. OneShot keeps it blocked after the first turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rotate : Interactable
{

    public GameObject target;
    Vector3 originalRotation;
    public Vector3 targetRotation;

    public float speed = 1;
    public bool OneShot;

    bool locked;
    bool open;

    public AudioSource source;

    public AudioClip[] sounds;

    private void Awake() {
        if (target != null) {
            // Captured in Awake as the closed rotation.
            originalRotation = target.transform.localEulerAngles;
        } else {
            originalRotation = transform.localEulerAngles;
        }
    }

    public override void Interact() {
        if (!locked) {

            // A random clip from sounds replaces source.clip when there are entries; otherwise the
            // clip already on source plays.
            if(source != null && sounds.Length > 0) {
                source.clip = sounds[Random.Range(0, sounds.Length)];
            }

            if (source != null) {
                source.Play();
            }
          

            locked = true;
            open = !open;
            LeanTween.rotateLocal(target == null ? gameObject : target, open ? targetRotation : originalRotation, speed);
            StartCoroutine(LockDelay());
            
        }
    }

    /// <summary>
    /// Waits speed seconds, the tween length, before allowing the next press.
    /// </summary>
    private IEnumerator LockDelay() {
        yield return new WaitForSeconds(speed);
        if (!OneShot) {
            locked = false;
        }
    }
}
