using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

/// <summary>
/// Base of the menu and level managers: fades panels in and out, and changes scenes.
/// </summary>
public class Manager : MonoBehaviour
{
    [Header("Fade")]
    public float smoothTime = 0.6f;

    protected virtual void Start()
    {
    }

    public void OpenMenuPanel(CanvasGroup panel)
    {
        panel.alpha = 0f;
        panel.gameObject.SetActive(true);
        panel.DOFade(1f, smoothTime);
    }

    /// <summary>
    /// Deactivates the panel once it has faded out, so it stops blocking input.
    /// </summary>
    public void CloseMenuPanel(CanvasGroup panel)
    {
        panel.DOFade(0f, smoothTime).OnComplete(() => {
            panel.gameObject.SetActive(false);
        });
    }

    public void ReturnToMainmenuSene()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void RestartCurrentScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void LoadNextScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
