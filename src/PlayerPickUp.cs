/*
 * Lets an object be held either in the mouth or in the hand, depending on placement. Interact asks
 * the Player to take the object and records whether it did, or hands it back. Player can read the
 * saved parent, local position and rotation through the getters. SetPickup switches the Rigidbody
 * between held and free, and Throw releases the object with a velocity change.
 */
using UnityEngine;

public class PlayerPickUp : Interactable
{
    Transform _parent;
    public Loca placement;

    public AudioSource source;

    public enum Loca {
        Mouth,Hand
    }

    Vector3 _startPos;
    Vector3 _startRot;
    public Vector3 _PlacementOffset;

    bool inMouth;
    bool inHand;

    Player _ply;
    Rigidbody _rb;
    bool startKinematic;


    // Start is called before the first frame update
    void Start()
    {
        _startPos = transform.localPosition;
        _startRot = transform.localEulerAngles;
        _parent = transform.parent;
        _ply = Player.Instance;
        _rb = GetComponent<Rigidbody>();
        // Saved so that put-down can restore the starting kinematic setting.
        startKinematic = _rb.isKinematic;
    }


    public override void Interact() {

        switch (placement) {
            case Loca.Mouth:

                if (!inMouth) {

                    // Stores Player's answer, so a refused pickup leaves the flag false and plays
                    // no sound.
                    inMouth = _ply.PutInMouth(this);
                    if (inMouth && source != null) {
                        source.Play();
                    }

                } else {

                    // Release clears the flag and plays the sound without checking any result.
                    _ply.TakeFromMouth();
                    inMouth = false;
                    if(source != null) {
                        source.Play();
                    }
                }
                break;

            case Loca.Hand:


                if (!inHand) {

                    inHand = _ply.PutInHand(this);
                    if (inHand && source != null) {
                        source.Play();
                    }
                } else {

                    _ply.TakeFromHand();
                    inHand = false;
                    if (source != null) {
                        source.Play();
                    }

                }
                break;

        }

    
    }


    public Transform getParent() {
        return _parent;
    }
    public Vector3 getStartPos() {
        return _startPos;
    }

    public Vector3 getStartRot() {
        return _startRot;
    }

    /// <summary>
    /// Held means kinematic with no gravity, and free means dynamic with gravity. putdown restores
    /// the starting kinematic flag. For example, a body that started kinematic, called with (false,
    /// true), ends kinematic with gravity off.
    /// </summary>
    public void SetPickup(bool pickedUp, bool putdown = false) {
        _rb.isKinematic = pickedUp;
        _rb.useGravity = !pickedUp;

        if (putdown) {
            _rb.isKinematic = startKinematic;
            _rb.useGravity = startKinematic ? pickedUp : !pickedUp;

        }

    }

    public void Throw(Vector3 dir) {
        SetPickup(false);
        // VelocityChange ignores mass, so a unit dir adds 6 units per second at once.
        _rb.AddForce(dir * 6, ForceMode.VelocityChange);
        // Clears both flags, so the next Interact picks the object up again.
        inMouth = false;
        inHand = false;
        if (source != null) {
            source.Play();
        }
    }


}
