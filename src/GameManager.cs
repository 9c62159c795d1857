/*
 * Holds the scene's single GameManager and broadcasts level flow through static actions: starting
 * a level first locks objects, then raises the start event 0.1 seconds later, while ending or
 * losing locks objects before raising its own event. Start records the scene as reached and shows
 * either the normal or the happy world, depending on the HappyWorld key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public GameObject player {
         get;
         set;
     }
    public bool startLosingSkills = true;
    public GameObject normalWorld;
    public GameObject happyWorld;

    public static System.Action OnLevelStartEvent;
    public static System.Action OnPlayerJoinGame;
    public static System.Action OnLockGameObjectsEvent;
    public static System.Action OnLevelCompleteEvent;
    public static System.Action OnGameOverEvent;

    protected void Awake() {
        if (instance == null) {
                   instance = this;
               }
               else {
                   // A second instance destroys its whole GameObject, so the first one to run
                   // Awake keeps the static reference.
                   Destroy(gameObject);
               }

    }
    void Start() {
	     player = GameObject.FindGameObjectWithTag("Player");
         // The scene's name becomes a PlayerPrefs key set to 1, marking the level as reached.
         PlayerPrefs.SetInt(SceneManager.GetActiveScene().name,1);
        var isHappyWorld = PlayerPrefs.HasKey("HappyWorld");
         if(normalWorld!=null){
            normalWorld.SetActive(!isHappyWorld);
         }
         if(happyWorld!=null){
            happyWorld.SetActive(isHappyWorld);
         }
    }

    public virtual void StartGame(){
        StartCoroutine(LevelStart());
  }

  public IEnumerator LevelStart() {
       if(OnLockGameObjectsEvent != null){  OnLockGameObjectsEvent(); }
        yield return new WaitForSeconds(0.1f);
       if(OnLevelStartEvent != null){  OnLevelStartEvent(); }
   }


 public void LevelEnd(){
     if (OnLockGameObjectsEvent != null) {
       OnLockGameObjectsEvent();
     }
    if (OnLevelCompleteEvent != null) {
       OnLevelCompleteEvent();
     }
 }

 public void GameOver() {
      if (OnLockGameObjectsEvent != null) {
       OnLockGameObjectsEvent();
    }
   if (OnGameOverEvent != null) {
       OnGameOverEvent();
    }
}


}
