/*
 * Base for player abilities; Init must be called with the owning PlayerController before use, and
 * copies its rigidbody, animator and collider into protected fields.
 */
using UnityEngine;
using Toolbox;

public class PlayerAbility : MonoBehaviour
{
    protected Rigidbody _rigidbody;
    protected SpriteRenderer _renderer;
	protected Animator _animator;
	protected PlayerController _controller;
	protected Collider _collider;

    public virtual void Init (PlayerController controller) {
		_controller = controller;
        _rigidbody = controller._rigidbody;
		_animator = controller._animator;
		_collider = controller._collider;
	}
}
