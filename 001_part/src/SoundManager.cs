/*
 * Runs one persistent audio player. Awake makes this instance the static singleton and maps
 * SoundEnum values to the clips assigned in the inspector. It then reads the stored "Sound"
 * setting, on by default, to decide whether the attached AudioSource plays. PlaySound fires
 * one-shot effects, ChangeMusic swaps the main clip, and SetSoundState switches playback and saves
 * the choice. soundCtr and soundPlayDown are static, so all instances share them.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {
    public static SoundManager singleton;

	public AudioClip UIBackgroundMusic;

	public AudioClip LevelBackgroundMusic;

	public AudioClip PressButtonAC;

	public AudioClip Login;

	public AudioClip GreateRole;

	public AudioClip BGM1;
	public AudioClip BGM2;
	public AudioClip BGM3;
	public AudioClip BGM4;
	public AudioClip Food;
	public AudioClip Festival;
	public AudioClip Commercials;
	public AudioClip Banquet;
	public AudioClip Megagame;

	public AudioClip Body;

	public AudioClip ClickTheObject;

	public AudioClip Button_a;

	public AudioClip Button_b;

	public AudioClip Success;

	public AudioClip Species;

	public AudioClip Animation;

	public AudioClip News;

	public AudioClip Pop;

	public AudioClip Usher_a;

	public AudioClip Usher_b;

	public AudioClip Waiter_a;

	public AudioClip Waiter_b;

	public AudioClip Girl;

	public AudioClip Boy;

	public AudioClip Chef_a;

	public AudioClip Chef_b;

	public AudioClip Cashier_a;

	public AudioClip Cashier_b;

	public AudioClip Slither;

	public AudioClip Rollinggate;

	public AudioClip Countdown;

	public AudioClip UpdateAC;

	public AudioClip Leaflet;
    //账单
	public AudioClip Bill;

	public AudioClip Train;

	public AudioClip Television;

	public AudioClip Nanyingbin;

	public AudioClip Nvyingbin;

	public AudioClip Coin1;

	public AudioClip Coin2;

	public AudioClip Diamand;

	public AudioClip JiJin;
 
	public enum SoundEnum
	{
		UIBackgroundMusic,

		LevelBackgroundMusic,

		PressButton,

		login,

		greateRole,

		bgm1,
		bgm2,
		bgm3,
		bgm4,
		food,
		festival,
		commercials,
		banquet,
		megagame,

		body,

		clickTheObject,

		button_a,

		button_b,

		success,

		species,

		animation,

		news,

		pop,

		usher_a,

		usher_b,

		waiter_a,

		waiter_b,
		
		nanyingbin,

		nvyingbin,
		
		girl,

		boy,

		chef_a,

		chef_b,

		cashier_a,

		cashier_b,

		slither,

		rollinggate,

		countdown,

		updateAC,

		leafle,

		bill,

		train,
		
		television,

		coin1,

		coin2,

		diamand,

		jijin,

	}

	/// <summary>
	/// Cleared when an effect starts and set again 0.09 seconds later. Effects requested inside
	/// that window are dropped, not queued.
	/// </summary>
	private static bool soundPlayDown = true;

	//设置聚合列表
	private Dictionary<SoundEnum, AudioClip> SoundList;


	 //设置音乐初始状态
	private static bool soundCtr;

	//初始化声音
	private void InitSound()
	{
		// Every other SoundEnum value gets one entry. UIBackgroundMusic and LevelBackgroundMusic
		// are not added, so PlaySound takes its missing-clip branch for them and ChangeMusic's
		// indexer throws.
		SoundList = new Dictionary<SoundEnum,AudioClip>();

		SoundList.Add(SoundEnum.PressButton, PressButtonAC);
		SoundList.Add(SoundEnum.login, this.Login);
		SoundList.Add(SoundEnum.greateRole, GreateRole);
		SoundList.Add(SoundEnum.bgm1, BGM1);
		SoundList.Add(SoundEnum.bgm2, BGM2);
		SoundList.Add(SoundEnum.bgm3, BGM3);
		SoundList.Add(SoundEnum.bgm4, BGM4);
		SoundList.Add(SoundEnum.food, Food);
		SoundList.Add(SoundEnum.festival, Festival);
		SoundList.Add(SoundEnum.commercials, Commercials);
		SoundList.Add(SoundEnum.banquet, Banquet);
		SoundList.Add(SoundEnum.megagame, Megagame);
		SoundList.Add(SoundEnum.body, Body);
		SoundList.Add(SoundEnum.clickTheObject, ClickTheObject);
		SoundList.Add(SoundEnum.button_a, Button_a);
		SoundList.Add(SoundEnum.button_b, Button_b);
		SoundList.Add(SoundEnum.success, Success);
		SoundList.Add(SoundEnum.species, Species);
		SoundList.Add(SoundEnum.animation, Animation);
		SoundList.Add(SoundEnum.news, News);
		SoundList.Add(SoundEnum.pop, Pop);
		SoundList.Add(SoundEnum.usher_a, Usher_a);
		SoundList.Add(SoundEnum.usher_b, Usher_b);
		SoundList.Add(SoundEnum.waiter_a, Waiter_a);
		SoundList.Add(SoundEnum.waiter_b, Waiter_b);
        SoundList.Add(SoundEnum.nanyingbin, Nanyingbin);
        SoundList.Add(SoundEnum.nvyingbin, Nvyingbin);
		SoundList.Add(SoundEnum.girl, Girl);
		SoundList.Add(SoundEnum.boy, Boy);
		SoundList.Add(SoundEnum.chef_a, Chef_a);
		SoundList.Add(SoundEnum.chef_b, Chef_b);
		SoundList.Add(SoundEnum.cashier_a, Cashier_a);
		SoundList.Add(SoundEnum.cashier_b, Cashier_b);
		SoundList.Add(SoundEnum.slither, Slither);
		SoundList.Add(SoundEnum.rollinggate, Rollinggate);
		SoundList.Add(SoundEnum.countdown, Countdown);
		SoundList.Add(SoundEnum.updateAC, UpdateAC);
		SoundList.Add(SoundEnum.leafle, Leaflet);
		SoundList.Add(SoundEnum.bill, Bill);
		SoundList.Add(SoundEnum.train, Train);
		SoundList.Add(SoundEnum.television, Television);
		SoundList.Add(SoundEnum.coin1, Coin1);
		SoundList.Add(SoundEnum.coin2, Coin2);
		SoundList.Add(SoundEnum.diamand, Diamand);
		SoundList.Add(SoundEnum.jijin, JiJin);
	}

	void Start () {

        // Keeps the object, and with it the singleton and the playing music, across scene loads.
        DontDestroyOnLoad(gameObject);
	}
	 //刚启动游戏的时候就开始播放背景音乐
	void Awake ()
	{
		SelfPrefs selfP = new SelfPrefs();
		singleton = this;

		InitSound();

		// A first launch has no stored value, so sound starts as on.
		if (!SelfPrefs.HasKey ("Sound"))
		{

			SelfPrefs.SetInt ("Sound",1);
  
		}

		if (SelfPrefs.GetInt ("Sound") == 1)
		{
			soundCtr = true;
		}
		else
		{
			soundCtr = false;
		}

		if (soundCtr)
		{
			audio.Play();		
		}
	}

	void OnEnable()
	{
		// Reapplies the shared on/off setting each time the component is enabled.
		if (!soundCtr)
		{
			audio.Stop();
		}
		else
		{
			audio.Play();		
		}
	}
   //播放音效的调用
	public void PlaySound(SoundEnum iKey)
	{

		if(soundCtr && soundPlayDown)
		{

			// The lock is taken before the lookup. The missing-clip branch must release it, or
			// every later effect would be blocked.
			soundPlayDown = false;

			AudioClip clip;
			if(SoundList.TryGetValue(iKey,out clip))
			{
				// Invoke calls SoundPlayDown by name after 0.09 seconds, which frees the lock for
				// the next effect.
				Invoke("SoundPlayDown",0.09f);
				// Coin and jijin clips play at volume scale 0.4; all other clips play at full
				// scale.
				if (iKey == SoundEnum.coin1 
                    || iKey == SoundEnum.coin2
                    || iKey == SoundEnum.jijin)
				{
					audio.PlayOneShot(clip,0.4f);
				}
				else
				{
					audio.PlayOneShot(clip);
				}
			}
			else
			{
				soundPlayDown = true;
				Debuger.LogError("音乐片段丢失！");
			}

        }
	}

	void SoundPlayDown()
	{
		soundPlayDown = true;
	}

	public static bool GetSoundState()
	{
		return soundCtr;
	}
	
	//设置音效开关
	public void SetSoundState(bool InIsSoundOn)
	{
		// Sets the shared flag and saves it under "Sound" as 1 or 0, the same key Awake reads.
		soundCtr = InIsSoundOn;
		
		if(soundCtr)
		{
			audio.Play();
			SelfPrefs.SetInt("Sound",1);            
		}
		else
		{
			audio.Stop();
			SelfPrefs.SetInt("Sound",0);
		}

	}

	public void ChangeMusic(SoundEnum se)
	{
		// The clip changes even when sound is off, so a later SetSoundState(true) plays the new
		// clip.
		audio.clip = SoundList[se];
		if(soundCtr)
		{
			audio.Play();
		}
	}

}
