using UnityEngine;

/// <summary>
/// 敌人枪声: receives Enemy's gun sound messages and plays them on an AudioSource of its own. Each
/// sound replaces whatever was sounding; nothing plays while the sound setting is off.
/// </summary>
public class EnemyGunSound : MonoBehaviour
{
    public AudioClip AK47ShootAudioClip;
    public AudioClip M4a1ShootAudioClip;
    public AudioClip AK47ReloadAudioClip;
    public AudioClip M4a1ReloadAudioClip;

    private AudioSource source;

    void Awake()
    {
        source = gameObject.AddComponent<AudioSource>();
        source.loop = false;
        source.playOnAwake = false;
        source.volume = 1f;
    }

    public void AK47ShootSound()
    {
        PlaySound(AK47ShootAudioClip);
    }

    public void M4a1ShootSound()
    {
        PlaySound(M4a1ShootAudioClip);
    }

    public void AK47ReloadSound()
    {
        PlaySound(AK47ReloadAudioClip);
    }

    public void M4a1ReloadSound()
    {
        PlaySound(M4a1ReloadAudioClip);
    }

    void PlaySound(AudioClip clip)
    {
        if (!Data.ShenyinKai)
            return;
        source.clip = clip;
        source.Play();
    }
}
