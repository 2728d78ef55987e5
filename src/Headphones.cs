/*
 * Moves the headphones between a resting spot and the player's head. Each Interact flips onHead,
 * tweens the object over 0.3 seconds to the camera or to origin, and reparents it to the camera
 * while worn. Shadows are off while worn, and the collider under origin is enabled only while
 * worn, so that spot can be targeted then.
 */
using UnityEngine;

public class Headphones : Interactable
{
    public static Headphones Instance;

    Rigidbody _rigid;
    public bool onHead;
    public Transform origin;
    public MeshRenderer _renderer;
    Transform playerHead;

    [Header("Rope")]
    public UltimateRope rope;
    public Transform ropeStart;

    private void Awake() {
        Instance = this;
        _rigid = GetComponent<Rigidbody>();
        // Kinematic, so only the tweens place the object.
        _rigid.isKinematic = true;
        LeanTween.move(gameObject, origin, 0.5f);
        if(_renderer == null) {

            _renderer = GetComponentInChildren<MeshRenderer>();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Read in Start because CameraController sets Instance in its Awake.
        playerHead = CameraController.Instance.transform;
    }


    public override void Interact() {
        onHead = !onHead;
        _renderer.shadowCastingMode = onHead ?  UnityEngine.Rendering.ShadowCastingMode.Off : UnityEngine.Rendering.ShadowCastingMode.On;
        origin.GetComponentInChildren<Collider>().enabled = onHead;
        LeanTween.move(gameObject,onHead?  playerHead:origin,0.3f);
        transform.parent = onHead ? CameraController.Instance.transform : null;
    }



}
