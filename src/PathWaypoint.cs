/*
 * Marks a patrol point; a nonzero spotTime overrides the NPC's default wait there.
 */
using UnityEngine;

public class PathWaypoint : MonoBehaviour
{
    public float spotTime = 0f;

    public Transform point {
        get{return transform;}
    }

 

}
