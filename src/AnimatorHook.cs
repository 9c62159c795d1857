/*
 * Plays sounds through the AudioSource on the same object; each public method passes one
 * configured clip to PlayAudioclipSound.
 */
using UnityEngine;

public class AnimatorHook : MonoBehaviour
{
    [Header("Audio")]
    public AudioClip footstepAudio;
    public AudioClip jumpAudio;
    public AudioClip landingAudio;
    public AudioClip deadAudio;
    public AudioClip runningAudio;

    AudioSource _audiosource;

    // Start is called before the first frame update
    void Start()
    {
        _audiosource= GetComponent<AudioSource>();
    }

    public void PlayAudioclipSound(AudioClip clip)
	{
		// Replacing the clip and calling Play restarts the source, so a new sound cuts off any
		// sound still playing.
		_audiosource.clip = clip;
		_audiosource.Play();

	}
    public void PlayFootstepAudio()
	{
		PlayAudioclipSound(footstepAudio);

	}
    public void PlayJumpAudio()
	{
		PlayAudioclipSound(jumpAudio);

	}
    public void PlayLandAudio()
	{
		PlayAudioclipSound(landingAudio);

	}

    public void PlayDeadAudio()
	{
		PlayAudioclipSound(deadAudio);
	}
    public void PlayRunAudio()
	{
		PlayAudioclipSound(runningAudio);
	}
}
