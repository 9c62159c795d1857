/*
 * Drives the end screen: Start fades the covering panel out, and the two choices either mark the
 * world saved and return to the main menu after a delay, or wipe saved progress, mark the happy
 * world and fade into the tutorial scene. PlayerPrefs carries the choice to later scenes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndGameManager : MonoBehaviour
{
    public CanvasGroup fadePanel;
    public CanvasGroup resultSaveTheWorldPanel;
    public CanvasGroup resultBeHappyPanel;

    void Start()
    {
        fadePanel.alpha = 1f;
        fadePanel.gameObject.SetActive(true);
        fadePanel.DOFade(0f,0.6f).OnComplete(() =>
        {
            fadePanel.gameObject.SetActive(false);
        });
    }
    public void SaveTheWorld(){
        PlayerPrefs.SetInt("WorldSaved", 1);
        fadePanel.alpha=0f;
        resultBeHappyPanel.gameObject.SetActive(false);
        resultSaveTheWorldPanel.gameObject.SetActive(true);
        resultSaveTheWorldPanel.DOFade(1f,0.6f).OnComplete(()=>
        {
            // The return to the menu starts 8 seconds after the result panel is fully shown.
            Invoke("ReturnToMainMenu",8f);
        });

    }
     public void BeHappy(){
        fadePanel.alpha=0f;
        // DeleteAll runs before the key is set, so HappyWorld is the only key left; BMusicManager
        // then picks its happy track on PlayMusic.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("HappyWorld", 1);
        GameObject musicObject= GameObject.FindGameObjectWithTag("BgMusicManager");
        if(musicObject){
           musicObject.GetComponent<BMusicManager>().PlayMusic();
        }
        
        fadePanel.alpha=0f;
        fadePanel.gameObject.SetActive(true);
        fadePanel.DOFade(1f,0.6f).OnComplete(() =>
        {
            SceneManager.LoadScene("0_Tutorial");
        });

    }

    public void ReturnToMainMenu(){
        fadePanel.alpha=0f;
        fadePanel.gameObject.SetActive(true);
         fadePanel.DOFade(1f,0.6f).OnComplete(() =>
        {
            SceneManager.LoadScene("MainMenu");
        });

    }
}
