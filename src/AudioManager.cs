/*
 * Plays the game's music and sound effects through AudioSource components that Awake adds to this
 * object, and other scripts reach it through the static instance. Each effect method returns early
 * when Data.ShenyinKai is false, then sets a clip and plays it. Effects routed through the shared
 * commonAudioS source cut off whichever of them was still sounding. Update keeps the looping menu
 * music paused while Data.YouxiZhuangTai is GAME_PLAY, and starts it in any other state when
 * Data.YinyueKai is true.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
	/// <summary>
	/// Step of +1 or -1 that FootStepSound adds to index, so the footstep clips are played back and
	/// forth rather than in a loop.
	/// </summary>
	private int st=1;
	//主菜单背景音乐
	public AudioClip MenuBgmAudio;
	private AudioSource menuBgm;
	
	//常见的游戏元素声音
	public AudioClip BtnAudio;									//按钮点击
	private AudioSource commonAudioS;
	
	public AudioClip ShotEmptyAudio;							//枪没子弹了
	private AudioSource ShotEmptyAudioS;
	
	public AudioClip DrinkMedkitAudio;							//喝药
	
	public AudioClip MoneyTakeAudio;							//拿钱
	
	public AudioClip SwitchShotAudio;							//切换左轮

	public AudioClip GameFailAudio;								//游戏失败

	public AudioClip GameWinAudio;								//游戏胜利
	
	public AudioClip[] HitAudios;								//角色被击中
	private AudioSource hitAudioSrc;
	
	public AudioClip[] DieAudios;								//角色死亡
	public AudioClip TimeDown;
	private AudioSource TimeDownSrc;
	
	public AudioClip[] FootStepAudios;							//行走音效
	private AudioSource footStepAudioSrc;
	private int index=0;
	
	public AudioClip[] NiceAudios;								//连续击杀数音效
	private AudioSource niceAudioSrc;
	
	public static AudioManager instance ;
	
	private void Awake()
	{
		// Other scripts call into this reference, and whichever AudioManager runs Awake last is
		// the one they reach.
		instance = this;
		
		TimeDownSrc=gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		TimeDownSrc.loop = false;
		TimeDownSrc.playOnAwake = false;
		TimeDownSrc.clip = TimeDown;
		TimeDownSrc.volume = 1f;
		TimeDownSrc.rolloffMode = AudioRolloffMode.Linear;
		
		commonAudioS=gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		commonAudioS.loop = false;
		commonAudioS.playOnAwake = false;
		commonAudioS.clip = BtnAudio;
		commonAudioS.volume = 1f;
		commonAudioS.rolloffMode = AudioRolloffMode.Linear;
	
		ShotEmptyAudioS=gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		ShotEmptyAudioS.loop = false;
		ShotEmptyAudioS.playOnAwake = false;
		ShotEmptyAudioS.clip = ShotEmptyAudio;
		ShotEmptyAudioS.volume = 1f;
		ShotEmptyAudioS.rolloffMode = AudioRolloffMode.Linear;
		
		hitAudioSrc=gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		hitAudioSrc.loop = false;
		hitAudioSrc.playOnAwake = false;
		// HitAudios, FootStepAudios and NiceAudios must each hold at least one clip, since Awake
		// reads element 0 of each.
		hitAudioSrc.clip = HitAudios[0];
		hitAudioSrc.volume = 1f;
		hitAudioSrc.rolloffMode = AudioRolloffMode.Linear;
		
		menuBgm=gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		menuBgm.loop = true;
		menuBgm.playOnAwake = false;
		menuBgm.clip = MenuBgmAudio;
		menuBgm.volume = 1f;
		menuBgm.rolloffMode = AudioRolloffMode.Linear;
		
		
		footStepAudioSrc=gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		footStepAudioSrc.loop = false;
		footStepAudioSrc.playOnAwake = false;
		footStepAudioSrc.clip = FootStepAudios[0];
		footStepAudioSrc.rolloffMode = AudioRolloffMode.Linear;
		footStepAudioSrc.volume = 1f;
		
		niceAudioSrc=gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		niceAudioSrc.loop = false;
		niceAudioSrc.playOnAwake = false;
		niceAudioSrc.clip = NiceAudios[0];
		niceAudioSrc.volume = 1f;
		niceAudioSrc.rolloffMode = AudioRolloffMode.Linear;
	}
	// Update is called once per frame
	void Update () {
		if(Data.YouxiZhuangTai==Data.GState.GAME_PLAY){
			if(menuBgm.isPlaying){
				menuBgm.Pause();
			}
		}else{
			if(!menuBgm.isPlaying&&Data.YinyueKai){
				menuBgm.Play();
			}
		}
	}
	
	 public void TimeDownAudio()
	{
		if(!Data.ShenyinKai){
			return;
		}
		TimeDownSrc.clip =TimeDown;
		TimeDownSrc.Play();
	}	
	public void BtnClickAudio(){
		if(!Data.ShenyinKai){
			return;
		}
		commonAudioS.clip =BtnAudio;
		commonAudioS.Play();
	}
	
	public void DrinkMedkitSound()
	{
		if(!Data.ShenyinKai){
			return;
		}
		commonAudioS.clip =DrinkMedkitAudio;
		commonAudioS.Play();
	}
	public void MoneyTakeSound()
	{
		if(!Data.ShenyinKai){
			return;
		}
		commonAudioS.clip =MoneyTakeAudio;
		commonAudioS.Play();
	}
	public void SwitchShotSound()
	{
		if(!Data.ShenyinKai){
			return;
		}
		commonAudioS.clip =SwitchShotAudio;
		commonAudioS.Play();
	}
	public void ShotEmptySound()
	{
		if(!Data.ShenyinKai){
			return;
		}
		// Unlike the other effects, a call that arrives while the empty-gun clip is still sounding
		// is dropped instead of restarting it.
		if(!ShotEmptyAudioS.isPlaying){
			ShotEmptyAudioS.Play();
		}	
		
	}
	
	
	public void PlayGDie()
	{
		if(!Data.ShenyinKai){
			return;
		}
		// Random.Range with int arguments excludes the upper bound, so any element of DieAudios
		// can be picked, and an empty array fails here.
		commonAudioS.clip =DieAudios[Random.Range(0,DieAudios.Length)];
		commonAudioS.Play();
	}
	public void PlayFail()
	{
		if(!Data.ShenyinKai){
			return;
		}
		commonAudioS.clip = GameFailAudio;
		commonAudioS.Play();
	}
	
	public void PlayWin()
	{
		if(!Data.ShenyinKai){
			return;
		}
		commonAudioS.clip = GameWinAudio;
		commonAudioS.Play();
		
	}
	
	public void PlayHit()
	{
		if(!Data.ShenyinKai){
			return;
		}
		hitAudioSrc.clip = HitAudios[Random.Range(0,HitAudios.Length)];
		hitAudioSrc.Play();
	}
	
	public void PlayMenuAudio()
	{
		if(!Data.YinyueKai){
			return;
		}
		menuBgm.Play();
	}
	public void PauseMusic()
	{
		if(menuBgm.isPlaying){
			menuBgm.Pause();			
		}
	}
	public void FootStepSound ()
	{
		if(!Data.ShenyinKai){
			return;
		}
		// A new step starts only after the previous footstep has finished, so calling this every
		// frame paces the clips by their own length.
		if(!footStepAudioSrc.isPlaying){
			footStepAudioSrc.clip = FootStepAudios[index];
			footStepAudioSrc.Play();
			// index walks 0,1,2,3,2,1,0,1 and so on: at 3 the step turns to -1 and at 0 back to
			// +1, so FootStepAudios needs at least four clips.
			if(index>=3)
			{
				st = -1;
			}else if(index<=0)
			{
				st = 1;
			}
			index += st;
		}
	}
	public void PlayNiceSound()
	{
		if(!Data.ShenyinKai){
			return;
		}
		niceAudioSrc.clip =NiceAudios [Random.Range(0,NiceAudios.Length)] ;
		niceAudioSrc.Play();				
	}
}
