/*
 * Moves a coloured figure around its room. While not dead, it bobs vertically and alternates
 * between walking to a random point from myRoom and idling for 1 to 5.5 seconds. SetUp assigns its
 * material and colour, and OnPhone postpones its next move.
 */
using UnityEngine;

public class Comrade : MonoBehaviour
{

    float Speed = 3.5f;

    public MeshRenderer BodyMesh;
    public MeshRenderer HeadMesh;
    [HideInInspector]
    public Room myRoom;
    public Transform PhoneLoc;

    Vector3 _moveTarget;
    float _nextMove;
    bool _moving;
    Vector3 _facing;
    [HideInInspector]
    public bool dead;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!dead) {
            // Adds up to 0.005 units of sine offset each frame.
            transform.localPosition += new Vector3(0, Mathf.Sin(Time.time*6)*0.005f, 0);
            if (_moving) {

                transform.position = Vector3.MoveTowards(transform.position, _moveTarget, Speed * Time.deltaTime);
                _facing = (_moveTarget - transform.position).normalized;
                _facing.y = 0;
                transform.forward = _facing;

                // Arrival counts once within about 0.45 units, the square root of 0.2. The figure
                // then idles for a random 1 to 5.5 seconds.
                if((_moveTarget-transform.position).sqrMagnitude < 0.2f) {
                    _moving = false;
                    _nextMove = Time.time + Random.Range(1f, 5.5f);
                }

            } else {

                if(Time.time >= _nextMove) {
                    MoveToPosition(myRoom.GetRandomRoomPos());
                }
            }
        }
    }

    void MoveToPosition(Vector3 pos) {
        _moving = true;
        _moveTarget = pos;
    }

    public void SetUp(Material mat,Color col) {
        HeadMesh.material = mat;
        HeadMesh.material.color = col;
        BodyMesh.material = mat;
        BodyMesh.material.color = col;
    }

    /// <summary>
    /// Adds t seconds to the idle and stops walking. If _nextMove has already passed, the sum may
    /// still lie in the past.
    /// </summary>
    public void OnPhone(float t) {
        _nextMove += t;
        _moving = false;
    }
}
