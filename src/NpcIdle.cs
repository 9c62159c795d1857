/*
 * Idle state: on entry it stops and disables the NPC's agent and freezes its rigidbody.
 */
using UnityEngine;

[System.Serializable]
public class NpcIdle : NpcStatus 
{
    public override void OnInitState (NpcController controller)
    {
       base.OnInitState(controller);
       _controller.BlockAgent();
       _controller.BlockRigidbody();
    }
}
