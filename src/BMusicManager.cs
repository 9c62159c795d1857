using UnityEngine;

public class BMusicManager : MonoBehaviour
{
    public int currentIndex = 0;
    public AudioClip happybgMusics;
    public AudioClip[] bgMusics;
    AudioSource _audioSource;
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        _audioSource = GetComponent<AudioSource>();
        PlayMusic();
    }
    
    public void PlayMusic(){

        _audioSource.Stop();
         var isHappyWorld = PlayerPrefs.HasKey("HappyWorld");
          // Happy world always plays the single happy clip, but the index still advances below.
          _audioSource.clip = isHappyWorld ? happybgMusics: bgMusics[currentIndex];
         _audioSource.Play();
         currentIndex++;
         if (currentIndex >= bgMusics.Length)
         {
            currentIndex=0;
         }
         // Reschedules itself one second after the clip ends, so tracks chain without a loop flag;
         // a repeat still pending is cancelled first, so only one chain runs.
         CancelInvoke("PlayMusic");
         Invoke("PlayMusic", _audioSource.clip.length+1f);
    }

}
