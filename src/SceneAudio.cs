/*
 * Plays a random looping clip from audioClips while the game state is GAME_PLAY and sound is on,
 * picking a new clip every ten seconds, and stops playback in any other state; the
 * "PlaySceneAudio" message can also trigger a new clip.
 */
using UnityEngine;

public class SceneAudio : MonoBehaviour {

    public AudioClip[] audioClips;

    private AudioSource audioSrc;
    
    private float sceneSoundDelay;

    void Start () {
        audioSrc = gameObject.AddComponent("AudioSource") as AudioSource;
        audioSrc.loop = true;
        audioSrc.playOnAwake = true;
        audioSrc.clip = audioClips[0];
        audioSrc.volume = 0.5f;
        audioSrc.rolloffMode = AudioRolloffMode.Linear;
        Messenger.AddListener("PlaySceneAudio", PlaySceneAudio);
    }
    private void Update()
    {
        if (Data.YouxiZhuangTai == Data.GState.GAME_PLAY)
        {
            // Zero means no clip has been started yet, so the first clip plays on the first
            // GAME_PLAY frame.
            if (sceneSoundDelay == 0)
            {
                PlaySceneAudio();
                sceneSoundDelay = Time.time;
            }
            else if (Time.time - sceneSoundDelay >= 10)
            {
                PlaySceneAudio();
                sceneSoundDelay = Time.time;
            }
        }
        else
        {
            if (audioSrc.isPlaying)
            {
                audioSrc.Stop();    
            }
        }
    }

    public void PlaySceneAudio()
    {
        if (!Data.ShenyinKai)
        {
            return;
        }
        if (Data.YouxiZhuangTai != Data.GState.GAME_PLAY)
        {
            return;
        }
        audioSrc.clip = audioClips[Random.Range(0, audioClips.Length)];
        audioSrc.Play();
    }
}
