/*
 * Chase state: on entry it enables the agent and restores its authored stopping distance, then
 * each update steers toward the nearest object carrying chaseTag and halts inside that distance.
 * CheckForTargetToChase, called by the controller, decides between chasing and wandering.
 */
using UnityEngine;
using UnityEngine.AI;

[System.Serializable]
public class NpcReact : NpcStatus {

    [Header("Chase Settings")]
    public bool chase = true;
    public float chaseSight = 10f;
    public string chaseTag = "Player";
    public GameObject[] chaseTargetList;

    private NavMeshAgent _agent;
    private Transform target;

    public override void OnInitState (NpcController controller)
    {
        _controller.BlockRigidbody();
         _agent = _controller._agent;
        _agent.enabled = true;
        _agent.stoppingDistance = _controller.stoppingDistance;
        
    }

    public void CheckForTargetToChase() {
        if(_controller==null) return;
        if (chaseTargetList.Length > 0) {
            // The smallest distance across all targets decides the switch; with targets at 12 and
            // 7 and a chaseSight of 10, 7 is within sight, so the state becomes React.
            float targetDistance = Mathf.Abs(Vector3.Distance(chaseTargetList[0].transform.position, _controller.transform.position));
            foreach (GameObject targetToChase in chaseTargetList) {
                float distance = Mathf.Abs(Vector3.Distance(targetToChase.transform.position, _controller.transform.position));
                if (distance < targetDistance) {
                    targetDistance = distance;
                }
            }

            // This requests a state every frame, but ChangeCurrentStatus ignores a request for the
            // current state, so a state only re-initializes when the answer flips.
            if (targetDistance <= chaseSight) {
                _controller.ChangeCurrentStatus(NpcController.NpcState.React);
            } else {
                _controller.ChangeCurrentStatus(NpcController.NpcState.Locomotion);
            }
        }
    }

    public override void OnUpdate ()
    {
        base.OnUpdate();
            if (!_agent.isActiveAndEnabled)
                return;
        
        // The list is filled only by GenerateChaseTargetList, so an empty list leaves the agent
        // without a destination in this state.
        if (chaseTargetList.Length == 0) {
            return;
        }

        Vector3 origin = GetTransformCurrentPosition();
        target = GetTarget();
        // Distance is measured on the x and y plane, so depth is ignored on both sides.
        if (Vector2.Distance(origin, target.position) < _agent.stoppingDistance) {
            _agent.isStopped = true;
            return;
        }
         _agent.isStopped = false;
        _agent.SetDestination(target.position);
    }


    public void GenerateChaseTargetList() {
        if (chase && !string.IsNullOrEmpty(chaseTag)) {
            // Gathered once at startup, so objects given chaseTag later are not added.
            chaseTargetList = GameObject.FindGameObjectsWithTag(chaseTag);
        }
    }

    public Vector3 GetTransformCurrentPosition() {
        // Depth is zeroed so positions compare on the x and y plane, as in the Vector2 distances
        // used for targets.
        Vector3 pos = new Vector3 {
            x = _controller.transform.position.x,
            y = _controller.transform.position.y,
            z = 0
        };

        return pos;
    }

     public Transform GetTarget() {
        Transform tg = chaseTargetList[0].transform;
        
        Vector3 origin = GetTransformCurrentPosition();

        float dist = Mathf.Abs(Vector2.Distance(tg.position, origin));

        foreach (GameObject target in chaseTargetList) {
            float newDist = Mathf.Abs(Vector2.Distance(target.transform.position, origin));
            if ( newDist < dist) {
                dist = newDist;
                tg = target.transform;
            }
        }

        return tg;
    }
}
