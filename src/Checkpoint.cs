/*
 * When an object tagged Player enters this trigger, stores a respawn transform on its
 * PlayerController and raises OnActivated.
 */
using UnityEngine;
using UnityEngine.Events;

public class Checkpoint : MonoBehaviour
{
    [Header("Settings")]
    public Transform anchor;

    [Header("Events")]
    public UnityEvent OnActivated;

    // Start is called before the first frame update
    void Start()
    {
        if (OnActivated == null) {
            OnActivated = new UnityEvent();
        }
    }

    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.CompareTag("Player")) {
            // Falls back to this object's own transform when no anchor is assigned.
            other.gameObject.GetComponent<PlayerController>().checkpoint = anchor != null ? anchor : this.transform;

            OnActivated.Invoke();
        }
    }
}
