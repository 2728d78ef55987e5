/*
 * Drives the first-person view. A title state waits for an Interact or Zoom press. After that,
 * mouse input turns this transform every frame, and a 5-unit raycast either calls an interactable
 * or throws the held object. Holding Zoom eases the field of view toward a target. One AudioSource
 * plays the menu music and later the zoom sound. Other scripts use the static Instance to lock
 * input with SetLocked, swing the view with LookAt, or swallow the next Interact press with
 * IgnoreInteractNextFrame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts can read it from their Start methods.
    /// </summary>
    public static CameraController Instance;

    /// <summary>
    /// LookAt aims this helper at the target, and its local rotation then becomes the goal local
    /// rotation for this transform.
    /// </summary>
    public Transform lookTarget;

    private Camera _cam;
    /// <summary>
    /// Field of view that the camera eases toward each frame.
    /// </summary>
    private float _zoomTar = 0;
    private float _startZoom;
    private float _zoomPercent;
    public float Sensitivity = 1f;
    /// <summary>
    /// Sensitivity captured in Start. Update restores Sensitivity to it after applying look, and
    /// holding Zoom lowers it again for the following frame.
    /// </summary>
    private float _startSens = 1f;
    float minYRotation = -80;
    float maxYRotation = 80;

    public float Smoothing = 2.0f;

    /// <summary>
    /// Accumulated yaw in x and pitch in y, in degrees.
    /// </summary>
    Vector2 mouseLook;
    Vector2 smooth;

    Ray ray;
    RaycastHit contact;

    Interactable interactable;
    int interactableLayer;
    public LayerMask rayLayers;
    public LayerMask ZoomHitLayers;

    public bool locked = true;
    AudioSource _menuMusic;

    private bool startGame=true;

    public float zoomFOV = 20;

    public AudioClip zoom;
    bool zoomPlayed = false;

    bool ignoreFrame;

    void Awake() {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        _cam = Camera.main;
        _zoomTar = _cam.fieldOfView;
        _startZoom = _cam.fieldOfView;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        ray = new Ray(transform.position, transform.forward);
        interactableLayer = LayerMask.NameToLayer("Interactable");
        _startSens = Sensitivity;

        _menuMusic = GetComponent<AudioSource>();
        UIManager.Instance.FadeIn(4.0f);
    }

    // Update is called once per frame
    void Update()
    {
        // On the first Interact or Zoom press, this unlocks the camera and player, hides the
        // title, and crossfades over 1.5 seconds: menu volume falls from 1 to 0 while radio volume
        // rises. The return keeps that same press from interacting or zooming.
        if (startGame) {
            if(Input.GetButtonDown("Interact") || Input.GetButtonDown("Zoom")) {
                locked = false;
                startGame = false;
                transform.parent.GetComponent<Player>().locked = false;
                UIManager.Instance.FadeOutTitle();

                LeanTween.value(1, 0, 1.5f).setOnUpdate((float v) => {
                    Radio.Instance._Source.volume = 1 - v;
                    _menuMusic.volume = v;
                });
                return;
            }
        }

        if (Input.GetButtonDown("Quit") || Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }

        if (locked) { return; }

        Vector2 mouseDelta = new Vector2(Input.GetAxisRaw("Mouse X"), Input.GetAxisRaw("Mouse Y"));
        // With Smoothing 2 and Sensitivity 1, a raw delta of 1 becomes 2, and smooth moves halfway
        // toward it each frame: 1, then 1.5, then 1.75.
        mouseDelta = Vector2.Scale(mouseDelta, new Vector2(Sensitivity * Smoothing, Sensitivity * Smoothing));

        smooth.x = Mathf.Lerp(smooth.x, mouseDelta.x, 1f / Smoothing);
        smooth.y = Mathf.Lerp(smooth.y, mouseDelta.y, 1f / Smoothing);

        mouseLook += smooth;

        // Clamping pitch to ±80 degrees stops the view from flipping past vertical.
        mouseLook.y = Mathf.Clamp(mouseLook.y, minYRotation, maxYRotation);

        transform.localEulerAngles = new Vector3(-mouseLook.y, mouseLook.x, 0f);

        Sensitivity = _startSens;


        ray = new Ray(transform.position, transform.forward);

        bool hit  = Physics.Raycast(ray, out contact, 5,rayLayers);

        // Any hit on rayLayers shows the larger sprite, not just hits on the Interactable layer.
        Crosshair.Instance.SwitchTo(hit,false);

        // A hit on the Interactable layer calls Interact. A hit on any other layer does nothing. A
        // miss throws whatever the player holds.
        if(Input.GetButtonDown("Interact") && !ignoreFrame) {
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
            if (hit) {
                GameObject gameObj = contact.transform.gameObject;

                if (gameObj.layer == interactableLayer) {
                    interactable = gameObj.GetComponent<Interactable>();
                    interactable.Interact();
                    Crosshair.Instance.SwitchTo(true,true);
                }

            }else {
                Player.Instance.ThrowObj();
            }
            
        }

        // Separate ray, raised 0.08 units and reaching 10 units on ZoomHitLayers. It overwrites
        // contact.
        Ray zoomRay = new Ray(transform.position+Vector3.up*0.08f, transform.forward);
        bool zoomHit = Physics.Raycast(zoomRay, out contact, 10, ZoomHitLayers);
        
        if (Input.GetButton("Zoom")) {

            ZoomSound();
            // With the default zoomFOV of 20, a close hit targets FOV 120 at half sensitivity;
            // otherwise the target is FOV 20 at a tenth of sensitivity.
            Sensitivity = zoomHit? _startSens*0.5f: _startSens*0.1f;
            _zoomTar = zoomHit? zoomFOV*6: zoomFOV;

        }else {

            _zoomTar = _startZoom;
            zoomPlayed = false;
        }
        
        // Closes a third of the remaining gap each frame.
        _cam.fieldOfView = Mathf.Lerp(_cam.fieldOfView, _zoomTar, 0.33f);

        if (!zoomHit) {

            // Maps FOV onto 0..1. With a start of 60 and zoomFOV 20, a current FOV of 40 gives
            // 0.5. The result is not clamped.
            _zoomPercent = (_cam.fieldOfView-zoomFOV) / (_startZoom - zoomFOV);
        }else {
            _zoomPercent = 1.0f;
        }

        UIManager.Instance.SetZoomProgress(_zoomPercent);
        ignoreFrame = false;
    }

  
    private void OnDrawGizmos() {
        Gizmos.DrawRay(ray);
    }

    private void OnApplicationFocus(bool focus) {
        if (focus) {
        }
    }

    /// <summary>
    /// Reuses the menu music source for a one-shot zoom clip, played once per hold. It sets the
    /// volume back to 1 because the title crossfade left it at 0.
    /// </summary>
    void ZoomSound() {

        if (zoomPlayed) { return; }

        zoomPlayed = true;

        _menuMusic.clip = zoom;
        _menuMusic.loop = false;
        _menuMusic.volume = 1;
        _menuMusic.Play();

    }

    public void SetLocked(bool b) {
        locked = b;
        transform.parent.GetComponent<Player>().locked = b;
    }

    public void LookAt(Transform pos, float zoom) {

   
        lookTarget.LookAt(pos);
       StartCoroutine( LookAtCo(lookTarget.localRotation,zoom));
    
    }

    IEnumerator LookAtCo(Quaternion tar, float zoom) {

        _zoomTar = zoom;

       

        // t grows by 4 per second, so this runs for about a quarter second. Each step slerps from
        // the current rotation, so the motion speeds up toward the end.
        for (float t = 0; t <= 1; t += Time.deltaTime*4) {


            transform.localRotation = Quaternion.Slerp(transform.localRotation, tar, t);
            _cam.fieldOfView = Mathf.Lerp(_cam.fieldOfView, zoom, t);
            yield return null;
        }

        transform.localRotation = Quaternion.Slerp(transform.localRotation, tar, 1.0f);
        // Rebuilds mouseLook from the final angles, pitch within -180 to 180, so that mouse look
        // continues from this view.
        mouseLook = new Vector3(transform.localEulerAngles.y, Mathf.Repeat(180 - transform.localEulerAngles.x, 360) - 180, 0);

    }

    /// <summary>
    /// Sets ignoreFrame, which blocks the Interact press in Update until an unlocked Update
    /// finishes and clears it.
    /// </summary>
    public void IgnoreInteractNextFrame() {
        ignoreFrame = true;
    }

}
