/*
 * Shows the in-level UI panels in response to GameManager's static events and fades to black
 * before every scene change. Start either shows the lose panel or starts the level at once,
 * depending on startLosingSkills, then hands the covering panel to CloseMenuPanel. smoothTime, the
 * panel helpers and the scene loaders come from the base Manager.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class GuiManager : Manager
{
    [Header("Panels")]
    public CanvasGroup losePanel;
    public CanvasGroup levelEndPanel;
    public CanvasGroup gameoverPanel;
    public CanvasGroup pausaPanel;
    public CanvasGroup fadePanel;
     private void OnEnable () {
       // The events are static, so OnDisable removes each subscription; the lose panel closes once
       // the level actually starts.
       GameManager.OnLevelStartEvent += closeLosePanel;
       GameManager.OnLevelCompleteEvent += OpenLevelEndPanel;
       GameManager.OnGameOverEvent += OpenGameoverPanel;
     }

     protected override void Start () {
        base.Start();
         fadePanel.alpha = 1f;
         fadePanel.gameObject.SetActive(true);
         // With skills to lose, the lose panel is shown and StartGame is not called here;
         // otherwise the level starts right away.
         if(GameManager.instance.startLosingSkills){
              losePanel.gameObject.SetActive(true);
         }
         else{
              GameManager.instance.StartGame();
         }
       
         CloseMenuPanel(fadePanel);
     }
     
     private void OnDisable () {
       GameManager.OnLevelStartEvent -= closeLosePanel;
       GameManager.OnLevelCompleteEvent -= OpenLevelEndPanel;
       GameManager.OnGameOverEvent -= OpenGameoverPanel;
     }

     public void TogglePausa(){
          if(pausaPanel.gameObject.activeSelf){
              // A time scale of 0 freezes physics and scaled updates while the pause panel is
              // open; closing it restores normal speed.
              Time.timeScale=1f;
               pausaPanel.gameObject.SetActive(false);
          }
          else{
                 pausaPanel.gameObject.SetActive(true);
                 Time.timeScale=0f;
               
          }
     }

     public void OpenLevelEndPanel() {
       OpenMenuPanel(levelEndPanel);
     }

    public void OpenGameoverPanel() {
       OpenMenuPanel(gameoverPanel);
     }

     public void closeLosePanel() {
       CloseMenuPanel(losePanel);
     }

  

   public void LoadMainMenu() {
       // The time scale is reset first because, after a pause, a scale of 0 would keep the scaled
       // fade tween from finishing, and the scene would never load.
       Time.timeScale = 1f;
       fadePanel.alpha = 0f;
       fadePanel.gameObject.SetActive(true);
       fadePanel.DOFade(1f,smoothTime).OnComplete (() => {
           ReturnToMainmenuSene();
       });
   }

   public void RestartLevel() {
       Time.timeScale = 1f;
       fadePanel.alpha = 0f;
       fadePanel.gameObject.SetActive(true);
       fadePanel.DOFade(1f,smoothTime).OnComplete (() => {
           RestartCurrentScene();
       });
   }

   public void LoadNextLevel() {
       Time.timeScale = 1f;
       fadePanel.alpha = 0f;
       fadePanel.gameObject.SetActive(true);
       fadePanel.DOFade(1f,smoothTime).OnComplete (() => {
           LoadNextScene();
       });
   }

    public void LoadLevel(string scene) {
       Time.timeScale = 1f;
       fadePanel.alpha = 0f;
       fadePanel.gameObject.SetActive(true);
       fadePanel.DOFade(1f,smoothTime).OnComplete (() => {
           SceneManager.LoadScene(scene);
       });
   }

   

}
