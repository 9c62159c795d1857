using UnityEngine;

/// <summary>
/// Holds the player's components for its abilities, and its last checkpoint.
/// </summary>
public class PlayerController : MonoBehaviour
{
    [Header("Checkpoint")]
    public Transform checkpoint;

    public Rigidbody _rigidbody { get; set; }
    public Animator _animator { get; set; }
    public Collider _collider { get; set; }

    void Start()
    {
        _rigidbody = GetComponent<Rigidbody>();
        _animator = GetComponent<Animator>();
        _collider = GetComponent<Collider>();
        foreach (PlayerAbility ability in GetComponents<PlayerAbility>()) {
            ability.Init(this);
        }
    }

    /// <summary>
    /// Puts the player back at its checkpoint; with none reached, the game is over.
    /// </summary>
    public void Death()
    {
        if (checkpoint != null) {
            transform.position = checkpoint.position;
        } else {
            GameManager.instance.GameOver();
        }
    }
}
