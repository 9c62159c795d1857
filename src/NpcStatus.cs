/*
 * Base NPC state with empty hooks: the controller calls OnInitState on entry, the update hooks
 * each frame and DoAction for timed steps.
 */
using UnityEngine;

[System.Serializable]
public class NpcStatus {

    public Vector2 speed { get; set; }
    public Vector2 direction { get; set; }

    public NpcController _controller { get; set; }

    public virtual void OnInitState (NpcController controller) { }
    public virtual void OnUpdate() {}
    public virtual void OnFixedUpdate () {}
    public virtual void DoAction() {}
}
