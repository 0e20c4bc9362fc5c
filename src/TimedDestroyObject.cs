/*
 * Plays bombAudioClip once when the object wakes, then destroys the object DelayTime seconds
 * later.
 */
using UnityEngine;

[System.Serializable]
public class TimedDestroyObject : MonoBehaviour
{
	public AudioClip bombAudioClip;
	AudioSource source;
	public float DelayTime = 1f;

	public void Awake()
	{
		// DelayTime is read here, so later changes do not move the timer.
		Invoke("DestroyObject", DelayTime);

		source = this.gameObject.AddComponent("AudioSource") as AudioSource;
		source.loop = false;
		source.playOnAwake = false;
		source.clip = bombAudioClip;
		source.volume = 1f;

		source.Play(); 
	}

	public void DestroyObject()
	{
		DestroyObject(this.gameObject);
	}
}
