/*
 * Runs an NPC as a small state machine: the enum value in status selects one of three serialized
 * state objects, and Update and FixedUpdate forward to whichever is current. Start wires each
 * state object back to this controller, builds the patrol path and the chase target list, then
 * enters startingStatus. Each frame, unless dead, the react state compares the nearest target's
 * distance with chaseSight and switches between React and Locomotion; level end or game over
 * forces Idle.
 */
using UnityEngine;
using UnityEngine.AI;

public class NpcController : MonoBehaviour
{
    public enum NpcState
    {
        Idle,
        Locomotion,
        React,
        Dead,
    }

    [Header("Status")]
    public NpcIdle idleStatus;
    public NpcLocomotion locomotionStatus;
    public NpcReact ReactStatus;

    [Header("Enemy Settings")]
    public NpcState startingStatus = NpcState.Locomotion;
    
    NpcStatus currentStatus;
    
    public Rigidbody _rigidbody { get; set; }
    public Collider _collider { get; set; }
    
    public NavMeshAgent _agent { get; set; }
    public float stoppingDistance { get; set; }
    public NpcState status { get; set; }

    void Start()
    {
        _collider = GetComponent<Collider>();
        _rigidbody = GetComponent<Rigidbody>();
        _agent = GetComponent<NavMeshAgent>();
        // The agent is kept from rotating or changing the up axis, so facing is handled only by
        // Flip on the x scale.
        _agent.updateRotation = false;
        _agent.updateUpAxis = false;    
        // The authored stopping distance, kept before a path clears it, for the chase.
        stoppingDistance = _agent.stoppingDistance;
        idleStatus._controller = this;
        locomotionStatus._controller = this;
        locomotionStatus.InitPath();
        ReactStatus._controller = this;
        idleStatus._controller = this;
        
        ReactStatus.GenerateChaseTargetList();
        ChangeCurrentStatus(startingStatus);
    }

    /// <summary>
    /// Subscriptions are to static events, as in GuiManager, so they are removed in OnDisable.
    /// </summary>
    private void OnEnable()
    {
        GameManager.OnLevelCompleteEvent += BlockEnemy;
        GameManager.OnGameOverEvent += BlockEnemy;
    }

    private void OnDisable()
    {
        GameManager.OnLevelCompleteEvent -= BlockEnemy;
        GameManager.OnGameOverEvent -= BlockEnemy;
    }

    // Update is called once per frame
    void Update()
    {
        currentStatus.OnUpdate();
        
        if (status == NpcState.Dead) 
            return;

        if (!string.IsNullOrEmpty(ReactStatus.chaseTag)) {
            ReactStatus.CheckForTargetToChase();    
        }
        
        // Only the sign of the agent's x velocity is used: moving left gives -1 and mirrors the
        // object, and because Mathf.Sign returns 1 for zero, a stopped agent faces right.
        Vector3 velocity = new Vector3(Mathf.Sign(_agent.velocity.x), 0, Mathf.Sign(_agent.velocity.z));
        Flip(velocity.x);
    }

    void FixedUpdate()
    {
        currentStatus.OnFixedUpdate();
    }

    private void OnDrawGizmos() {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, ReactStatus.chaseSight);
        
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, locomotionStatus.sight);
        
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(locomotionStatus.target, 0.1f);
    }

    /// <summary>
    /// Used for both level end and game over, so every NPC halts through the Idle state's blocking.
    /// </summary>
    private void BlockEnemy()
    {
        ChangeCurrentStatus(NpcState.Idle);  
    }

    public void Flip(float value) {
        Vector3 localScale = transform.localScale;
        localScale.x = Mathf.Sign(value);
        transform.localScale = localScale;

    }

    public void BlockAgent()
    {
        // Skipped when the agent is already disabled, so a second call does nothing; the path is
        // cleared before disabling so no old destination remains when it is enabled again.
        if (_agent.isActiveAndEnabled)
        {
            _agent.isStopped = true;
            _agent.ResetPath();
            _agent.enabled = false;
        }
    }

    public void BlockRigidbody()
    {
        _rigidbody.velocity = Vector3.zero;
        // Kinematic stops physics from moving the body, leaving the NavMeshAgent in charge of
        // motion.
        _rigidbody.isKinematic = true;
    }

    public void ChangeCurrentStatus(NpcState new_state)
    {
        // Re-entering the same state does nothing, so OnInitState runs only on a real change; the
        // first state always takes effect.
        if(status != new_state || currentStatus == null)
        {
            switch(new_state)
            {
                case NpcState.Idle:
                    currentStatus = idleStatus;
                break;
                case NpcState.Locomotion:
                    currentStatus = locomotionStatus;
                break;
                case NpcState.React:
                    currentStatus = ReactStatus;
                break;
                case NpcState.Dead:
                    // Dead reuses the idle state object for the same blocking; only the status
                    // value keeps Update from checking for chase targets.
                    currentStatus = idleStatus;
                break;
            }
            status = new_state;
            currentStatus.OnInitState(this);
        }
    }

    public void  DoStatusAction()
    {
        currentStatus.DoAction();
    }
}
