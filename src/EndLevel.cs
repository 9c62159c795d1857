/*
 * Tells the GameManager the level is complete when the player enters this trigger.
 */
using UnityEngine;

public class EndLevel : MonoBehaviour
{
    private void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player") && GameManager.instance != null) {
            GameManager.instance.LevelEnd();
        }
    }
}
