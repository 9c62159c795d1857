/*
 * On any collision or trigger contact, calls Death on the touching object's PlayerController when
 * its tag matches tagname, then raises OnActivated.
 */
using UnityEngine;
using UnityEngine.Events;

public class Killer : MonoBehaviour
{
    [Header("Events")]
    public UnityEvent OnActivated;
    public string tagname = "Player";
    // Start is called before the first frame update
    void Start()
    {
        if (OnActivated == null) {
            OnActivated = new UnityEvent();
        }
    }

    public void OnCollisionEnter(Collision other) {
        Kill(other.gameObject);
    }

    public void OnTriggerEnter(Collider other) {
        Kill(other.gameObject);
    }

    public void Kill(GameObject other) {
        string objTag = other.transform.tag;

        if (objTag == tagname) {
            other.GetComponent<PlayerController>().Death();
        }
        // OnActivated fires for every contact, whether or not the tagged target was hit.
        OnActivated.Invoke();
    }
}
