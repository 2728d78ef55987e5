/*
 * The seated player, parent of the camera. Holds one object in the mouth and one in the hand:
 * PutInMouth and PutInHand take an object when that spot is free, TakeFromMouth and TakeFromHand
 * put it back where it started, and ThrowObj throws what is held along the view. Headphone is the
 * source that the phone lines play on. locked is set with the camera's; nothing moves the player.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public static Player Instance;

    public bool locked = true;
    public AudioSource Headphone;
    public Transform Mouth, Hand;

    PlayerPickUp _inMouth, _inHand;

    void Awake() {
        Instance = this;
    }

    public bool PutInMouth(PlayerPickUp obj) {
        if (_inMouth != null) { return false; }
        _inMouth = Hold(obj, Mouth);
        return true;
    }

    public bool PutInHand(PlayerPickUp obj) {
        if (_inHand != null) { return false; }
        _inHand = Hold(obj, Hand);
        return true;
    }

    public void TakeFromMouth() {
        PutBack(_inMouth);
        _inMouth = null;
    }

    public void TakeFromHand() {
        PutBack(_inHand);
        _inHand = null;
    }

    /// <summary>
    /// Throws the object in the hand, or else the one in the mouth, along the camera's forward.
    /// </summary>
    public void ThrowObj() {
        PlayerPickUp obj = _inHand != null ? _inHand : _inMouth;
        if (obj == null) { return; }

        if (obj == _inHand) { _inHand = null; } else { _inMouth = null; }
        obj.transform.parent = null;
        obj.Throw(CameraController.Instance.transform.forward);
    }

    PlayerPickUp Hold(PlayerPickUp obj, Transform spot) {
        obj.transform.parent = spot;
        obj.transform.localPosition = obj._PlacementOffset;
        obj.transform.localRotation = Quaternion.identity;
        obj.SetPickup(true);
        return obj;
    }

    void PutBack(PlayerPickUp obj) {
        if (obj == null) { return; }
        obj.transform.parent = obj.getParent();
        obj.transform.localPosition = obj.getStartPos();
        obj.transform.localEulerAngles = obj.getStartRot();
        obj.SetPickup(false, true);
    }
}
