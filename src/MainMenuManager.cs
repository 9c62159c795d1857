/*
 * Runs the main menu: it fades in from black on start and fades to black before loading a level or
 * quitting, using smoothTime from the base Manager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class MainMenuManager : Manager
{
    public static MainMenuManager instance;

    public CanvasGroup fadePanel;
    public CanvasGroup selectLevelPanel;
    public CanvasGroup optionPanel;

private void Awake(){
    // A later instance is not destroyed; the static reference simply keeps pointing at the first.
    if(instance==null) instance=this;
     
}
    protected override void Start()
    {
       base.Start();

        fadePanel.alpha = 1f;
        
        fadePanel.gameObject.SetActive(true);
        fadePanel.DOFade(0f,smoothTime).OnComplete(() =>
        {
            fadePanel.gameObject.SetActive(false);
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
   public void DeletePlayerPrefs(){
       // Clears every saved key, including level progress and the HappyWorld flag read by other
       // scenes.
       PlayerPrefs.DeleteAll();
   }

   public void CloseApp() {
       Time.timeScale = 1f;
       fadePanel.alpha = 0f;
       fadePanel.gameObject.SetActive(true);
       fadePanel.DOFade(1f,smoothTime).OnComplete (() => {
           Application.Quit();
       });
   }
}
