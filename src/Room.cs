/*
 * A room that comrades wander in. Its floor lies at this transform's height and spans FloorSize
 * around it; GetRandomRoomPos picks a point on that floor.
 */
using UnityEngine;

public class Room : MonoBehaviour
{
    public Vector2 FloorSize = new Vector2(6, 4);

    public Vector3 GetRandomRoomPos() {
        return transform.position + new Vector3(Random.Range(-FloorSize.x, FloorSize.x) / 2, 0, Random.Range(-FloorSize.y, FloorSize.y) / 2);
    }
}
