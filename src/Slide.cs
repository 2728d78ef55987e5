/*
 * Slides a target, or this object, between its starting local position and targetPostion over
 * speed seconds on each Interact, playing source with a random clip from sounds when any exist.
 * Unlike Rotate, there is no lock, so every press flips open and starts a new tween.
 */
using UnityEngine;

public class Slide : Interactable
{

    public GameObject target;
    Vector3 originalPosition;
    public Vector3 targetPostion;
    public float speed = 1;
    public bool OneShot;
    bool locked;
    bool open;
    public AudioSource source;

    public AudioClip[] sounds;

    private void Awake() {
        if (target != null) {
            originalPosition = target.transform.localPosition;
        } else {
            originalPosition = transform.localPosition;
        }
    }


    public override void Interact() {

        if (source != null && sounds.Length > 0) {
            source.clip = sounds[Random.Range(0, sounds.Length)];

        }
        if (source != null) {
            source.Play();
        }

        open = !open;
        LeanTween.moveLocal(target == null ? gameObject : target, open ? targetPostion : originalPosition, speed);
    }
}
