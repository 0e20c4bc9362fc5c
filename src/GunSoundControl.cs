/*
 * Plays gun handling sounds through one AudioSource added in Awake, so each new sound replaces the
 * clip and cuts off whatever was playing. ReloadSound starts a per-gun chain scheduled with Invoke
 * by method name: clip-out, then clip-in, then a bolt or deploy sound, each after a fixed delay.
 * ShootSound plays the shot and, for both sniper rifles, queues a bolt pull. Data.ShenyinKai gates
 * the entry points, but ClipOutSound and ClipInSound do not check it, so once queued they still
 * play.
 */
using UnityEngine;

public class GunSoundControl : MonoBehaviour
{
	public Data.GunType GType;

	public AudioClip ShootAudioClip;

	public AudioClip ClipInAudioClip;

	public AudioClip ClipOutAudioClip;

	public AudioClip BoltpullAudioClip;

	public AudioClip BoltslapAudioClip;

	public AudioClip ReadyAudioClip;

	public AudioClip InsertShellAudioClip;

	public AudioClip DeployAudioClip;

	private AudioSource source;

	public GunSoundControl()
	{
	}

	private void Awake()
	{
		// Uses the string overload of AddComponent; the clip set here is replaced by whatever
		// sound plays next.
		this.source = base.gameObject.AddComponent("AudioSource") as AudioSource;
		this.source.loop = false;
		this.source.playOnAwake = false;
		this.source.clip = this.ShootAudioClip;
		this.source.volume = 1f;
	}

	public void BoltpullSound()
	{
		if (!Data.ShenyinKai)
		{
			return;
		}
		if (this.GType == Data.GunType.M4A1)
		{
			this.source.clip = this.DeployAudioClip;
			// For M4A1 the deploy clip plays now, and DeploySound plays the bolt-pull clip 0.4 and
			// 0.6 seconds later; each restart cuts off the previous sound.
			base.Invoke("DeploySound", 0.4f);
			base.Invoke("DeploySound", 0.6f);
		}
		else
		{
			this.source.clip = this.BoltpullAudioClip;
		}
		this.source.Play();
	}

	private void BoltslapSound()
	{
		if (!Data.ShenyinKai)
		{
			return;
		}
		this.source.clip = this.BoltslapAudioClip;
		this.source.Play();
	}

	/// <summary>
	/// Reached from ClipOutSound, so these delays count from clip-in. For an MP5 reload the
	/// clip-out plays at 0.3 s, the clip-in at 1.7 s and the bolt pull at 2.8 s.
	/// </summary>
	private void ClipInSound()
	{
		this.source.clip = this.ClipInAudioClip;
		this.source.Play();
		switch (this.GType)
		{
			case Data.GunType.AK47:
			{
				break;
			}
			case Data.GunType.M4A1:
			{
				base.Invoke("DeploySound", 1.2f);
				break;
			}
			case Data.GunType.M3:
			{
				break;
			}
			case Data.GunType.MP5:
			{
				base.Invoke("BoltpullSound", 1.1f);
				break;
			}
			case Data.GunType.M249:
			{
				base.Invoke("BoltpullSound", 1.1f);
				break;
			}
			case Data.GunType.MAC10:
			{
				base.Invoke("BoltpullSound", 1.1f);
				break;
			}
			case Data.GunType.P90:
			{
				base.Invoke("BoltpullSound", 1.2f);
				break;
			}
			case Data.GunType.SG552:
			{
				base.Invoke("BoltpullSound", 1.1f);
				break;
			}
			case Data.GunType.Aug:
			{
				base.Invoke("BoltslapSound", 1f);
				break;
			}
			case Data.GunType.SnipeRifle1:
			{
				break;
			}
			case Data.GunType.SnipeRifle2:
			{
				break;
			}
			case Data.GunType.Pistol:
			{
				base.Invoke("BoltpullSound", 0.8f);
				break;
			}
			default:
			{
				return;
			}
		}
	}

	/// <summary>
	/// Sets the per-gun delay before the clip-in sound: for example, 1.7 s for AK47 and 0.2 s for
	/// Pistol.
	/// </summary>
	private void ClipOutSound()
	{
		this.source.clip = this.ClipOutAudioClip;
		this.source.Play();
		switch (this.GType)
		{
			case Data.GunType.AK47:
			{
				base.Invoke("ClipInSound", 1.7f);
				break;
			}
			case Data.GunType.M4A1:
			{
				base.Invoke("ClipInSound", 1.3f);
				break;
			}
			case Data.GunType.M3:
			{
				break;
			}
			case Data.GunType.MP5:
			{
				base.Invoke("ClipInSound", 1.4f);
				break;
			}
			case Data.GunType.M249:
			{
				base.Invoke("ClipInSound", 1.4f);
				break;
			}
			case Data.GunType.MAC10:
			{
				base.Invoke("ClipInSound", 1.4f);
				break;
			}
			case Data.GunType.P90:
			{
				base.Invoke("ClipInSound", 2f);
				break;
			}
			case Data.GunType.SG552:
			{
				base.Invoke("ClipInSound", 1.4f);
				break;
			}
			case Data.GunType.Aug:
			{
				base.Invoke("ClipInSound", 1.4f);
				break;
			}
			case Data.GunType.SnipeRifle1:
			{
				base.Invoke("ClipInSound", 1.1f);
				break;
			}
			case Data.GunType.SnipeRifle2:
			{
				base.Invoke("ClipInSound", 1f);
				break;
			}
			case Data.GunType.Pistol:
			{
				base.Invoke("ClipInSound", 0.2f);
				break;
			}
			default:
			{
				return;
			}
		}
	}

	/// <summary>
	/// Plays the bolt-pull clip rather than DeployAudioClip, and serves as the follow-up sound for
	/// M4A1.
	/// </summary>
	private void DeploySound()
	{
		if (!Data.ShenyinKai)
		{
			return;
		}
		this.source.clip = this.BoltpullAudioClip;
		this.source.Play();
	}

	public void InsertshellSound()
	{
		if (!Data.ShenyinKai)
		{
			return;
		}
		this.source.clip = this.InsertShellAudioClip;
		this.source.Play();
	}

	/// <summary>
	/// Entry point for the reload chain; Data.ShiYongQiang 11 silences it, as in ShootSound, and M3
	/// queues nothing. Aug goes through ReadySound first: ready at 0.3 s, clip-out at 1.3 s,
	/// clip-in at 2.7 s and bolt slap at 3.7 s.
	/// </summary>
	public void ReloadSound()
	{
		if (!Data.ShenyinKai || Data.ShiYongQiang == 11)
		{
			return;
		}
		switch (this.GType)
		{
			case Data.GunType.AK47:
			{
				this.ClipOutSound();
				return;
			}
			case Data.GunType.M4A1:
			{
				base.Invoke("ClipOutSound", 0.5f);
				return;
			}
			case Data.GunType.M3:
			{
				return;
			}
			case Data.GunType.MP5:
			{
				base.Invoke("ClipOutSound", 0.3f);
				return;
			}
			case Data.GunType.M249:
			{
				base.Invoke("ClipOutSound", 0.3f);
				return;
			}
			case Data.GunType.MAC10:
			{
				base.Invoke("ClipOutSound", 0.3f);
				return;
			}
			case Data.GunType.P90:
			{
				base.Invoke("ClipOutSound", 0.3f);
				return;
			}
			case Data.GunType.SG552:
			{
				base.Invoke("ClipOutSound", 0.3f);
				return;
			}
			case Data.GunType.Aug:
			{
				base.Invoke("ReadySound", 0.3f);
				return;
			}
			case Data.GunType.SnipeRifle1:
			{
				this.ClipOutSound();
				return;
			}
			case Data.GunType.SnipeRifle2:
			{
				base.Invoke("ClipOutSound", 0.1f);
				return;
			}
			case Data.GunType.Pistol:
			{
				base.Invoke("ClipOutSound", 0.3f);
				return;
			}
			default:
			{
				return;
			}
		}
	}

	private void ReadySound()
	{
		if (!Data.ShenyinKai)
		{
			return;
		}
		this.source.clip = this.ReadyAudioClip;
		this.source.Play();
		base.Invoke("ClipOutSound", 1f);
	}

	public void ShootSound()
	{
		if (!Data.ShenyinKai || Data.ShiYongQiang == 11)
		{
			return;
		}
		this.source.clip = this.ShootAudioClip;
		this.source.Play();
		// Sniper rifles follow each shot with a bolt pull 0.6 s later, which cuts off the shot
		// clip if it is still playing.
		if (this.GType == Data.GunType.SnipeRifle1 || this.GType == Data.GunType.SnipeRifle2)
		{
			base.Invoke("BoltpullSound", 0.6f);
		}
	}
}
