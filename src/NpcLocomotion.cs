/*
 * Wander or patrol state: on entry it enables the agent and picks a destination, either the next
 * waypoint in a looped list or a random navmesh point within sight. When the agent arrives,
 * OnUpdate stops it and schedules the controller's DoStatusAction after a spot time, which calls
 * DoAction again to pick the next point.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using Toolbox;

[System.Serializable]
public class NpcLocomotion : NpcStatus {

    [Header("Settings")]
    public float sight = 10f;
    public float defaultTimeOnSpot = 2f;

    [Header("Path")]
    public bool followPath = false;
    public Transform pathContainer;
	private NavMeshAgent _agent;
    public Vector3 target {get; set;}

    private int indexWaypoint = 0;

    private Transform currentWaypoint;
    public List<PathWaypoint> waypoints;

    public override void OnInitState (NpcController controller)
    {
        base.OnInitState(controller);
        _agent = controller._agent;

        _controller.BlockRigidbody();
        _agent.enabled = true;
        target = _controller.transform.position;
        DoAction();
    }

    public override void OnUpdate ()
    {
        base.OnUpdate();

        if (!_agent.isActiveAndEnabled)
            return;

        if (_agent.remainingDistance <= _agent.stoppingDistance && !_agent.pathPending) {
            _agent.isStopped = true;
            // The IsInvoking check allows only one pending move at a time, since this runs every
            // frame while the agent waits at its spot.
            if (!_controller.IsInvoking("DoStatusAction")) {
                _controller.Invoke("DoStatusAction", GetTimeOnSpot());
            }
        }
    }

    public override void DoAction ()
    {
        base.DoAction();

        target = _controller.transform.position;

        if (followPath) {
            target = GetNextPointOnPath();
        } else {
            target = GetRandomPointOnNavmesh();
        }

        _agent.isStopped = false;
        _agent.SetDestination(target);
    }

    protected Vector3 GetNextPointOnPath() {
        // Paths need exact arrival, so the stopping distance is cleared; React restores it.
        _agent.stoppingDistance = 0f;       
        currentWaypoint = waypoints[indexWaypoint].point;

        // The index wraps to 0 after the last waypoint; with three waypoints the order is 0, 1, 2,
        // 0.
        indexWaypoint++;
        if (indexWaypoint >= waypoints.Count) {
            indexWaypoint = 0;
        }

        return currentWaypoint.position;
    }

    protected Vector3 GetRandomPointOnNavmesh () {
        return ToolBox.GetRandomPositionOnNavmesh(_controller.transform.position, sight);   
    }

    protected float GetTimeOnSpot() {
        Random.Range(0f, defaultTimeOnSpot);
        float time = defaultTimeOnSpot;

        // A waypoint's own nonzero spotTime overrides the default wait; for a random destination
        // the default always applies.
        if (followPath && currentWaypoint.GetComponent<PathWaypoint>().spotTime != 0) {
            time = currentWaypoint.GetComponent<PathWaypoint>().spotTime;
        }

        return time;
    }

    public void InitPath() {
        if (pathContainer != null) {
            for (int i =0; i< pathContainer.childCount; i++) {
                PathWaypoint waypoint = pathContainer.GetChild(i).gameObject.GetComponent<PathWaypoint>();

                if (waypoint != null) {
                    // Only direct children of pathContainer that carry a PathWaypoint are added,
                    // in sibling order.
                    waypoints.Add(waypoint);
                }
            }
        }
    }
}
