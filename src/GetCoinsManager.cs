using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class GetCoinsManager : MonoBehaviour 
{
	public static GetCoinsManager instance;
	
	[Header("Sprite for Reward Button")]
	public Sprite rewardNotActive;
	public Sprite rewardActive;
	public bool noTimer;
	
	private Vector3 tempPos;
	private Vector3 buyPanelStartPos;
	private Vector3 pos31, pos32, pos33;
	private Vector3 pos21, pos22;
	
	public GameObject rewardButton;
	public GameObject noNet;
	public Text timer;
	
	private float waitingTime;
    private float time;
	private int min;
	private int sec;
	private string minutesPad, secondsPad;
	
	private DateTime rewardTime;
	private DateTime temp_dt;
	private DateTime temp_dt2;
	private DateTime now;
	private float ticker;
	private int hour;
	private int minutes;
	private int seconds;
	private int temp_seconds;
	private int temp_seconds2;
	
	private bool closed;
	private bool success;
	public bool goTimer;
	
	public static int wait = 60;
	
	private int oldTime;
	private int newTime;
	
	private float xScaleMini = 1.237f;
	
	private DateTime rew_t1;
	private DateTime rew_t2;
	private int rew_sec;
	private bool rew_flag;

	private void Awake()
	{
		instance = this;
		if(!noTimer)
		{
			if(PlayerPrefsHelper.HasKey("WaitingTime"))
			{
				waitingTime = PlayerPrefsHelper.GetFloat("WaitingTime",0f);
			}
			else
			{
				waitingTime = EnergyMenuPanelCanvas.GlobalEnergyWaitingTime;
			}
		}
	}
	
	private void Start()
	{
		rew_flag = false;
		closed = false;
		success = false;
	}
	
	private void SuccessReward()
	{
		#if UNITY_ANDROID || UNITY_IOS
		Handheld.Vibrate();
		#endif
		closed = true;
		success = true;
		IfRewardedShown();
		MusicOn();
		
		if(NGameMenu.Instance != null)
			NGameMenu.Instance.OnPlayBackButton_Click();
	}
	
	private void FailReward()
	{
		#if UNITY_ANDROID || UNITY_IOS
		Handheld.Vibrate();
		#endif
		closed = true;
		success = true;
		MusicOn();
		
		if(NGameMenu.Instance != null)
			NGameMenu.Instance.OnPlayBackButton_Click();
	}
	
	private void SetButtonActive_admob ()
	{
		rewardButton.GetComponent<Image>().sprite = rewardActive;
	}
	
	private void SetButtonNotActive (int reward)
	{
		rewardButton.GetComponent<Image>().sprite = rewardNotActive;
	}
	
	private void SetButtonNotActive2 ()
	{
		rewardButton.GetComponent<Image>().sprite = rewardNotActive;
	}
	
	private void IfRewardedShown()
	{
		rewardButton.GetComponent<Image>().sprite = rewardNotActive;
		
		IfRewardedShown_AdMob();
	}
	
	private void IfRewardedShown_AdMob()
	{
		// пересчитываем таймер
		if(PlayerPrefsHelper.GetInt("Energy",0) > 0)
		{
			// минус 3 бесплатно
			PlayerPrefsHelper.SetInt("Energy", PlayerPrefsHelper.GetInt("Energy",0) - 3);
			
			if(PlayerPrefsHelper.GetInt("Energy", 0) <= EnergyMenuPanelCanvas.maxEnergy - EnergyMenuPanelCanvas.startEnergy)
			{
				PlayerPrefsHelper.SetInt("Energy", EnergyMenuPanelCanvas.maxEnergy - EnergyMenuPanelCanvas.startEnergy);
				noTimer = true;
				if(PlayerPrefsHelper.HasKey("WaitingTime"))
					PlayerPrefsHelper.DeleteKey("WaitingTime");
				
				Delete();
				seconds = 0;
			}
			else
			{
				if(PlayerPrefsHelper.HasKey("WaitingTime"))
					PlayerPrefsHelper.DeleteKey("WaitingTime");
			
				Delete();
				Set();
			}
		}
		#if UNITY_ANDROID || UNITY_IOS
		Handheld.Vibrate();
		#endif
		SetReward();
		ClosePanel();
	}
	
	private void IfRewardedShown2 (int reward)
	{
		IfRewardedShown();
	}
	
	public void OnRewardButtonPress()
	{
		if (AdsManager.instance.IsRewardReady() == true)
		{
			MusicOff();
			AdsManager.instance.ShowReward(null,
			() => { SuccessReward(); },
			() => { FailReward(); }
			);
		}
		else
		{
			SoundPlayer.Instance.Play("menu_level_locked");
		}
	}
	
	private void Rew_Start()
	{
		rew_flag = true;
		rew_t1 = DateTime.Now;
	}
	
	private void Rew_Finish()
	{
		rew_flag = false;
	}
	
	private void Rew_Check()
	{
		rew_t2 = DateTime.Now;
		rew_sec = (int)(rew_t2 - rew_t1).TotalSeconds;
		if(rew_sec < 10)
		{
			if(closed == true)
			{
				Rew_Finish();
			}
		}
		else
		{
			success = true;
			Rew_Finish();
		}
	}
	
	private void FixedUpdate()
	{
	}
	
	public void ClosePanel()
	{
		if (goTimer == true)
		{
			goTimer = false;
		}
		
		StopCoroutine(ShowEnergyCoutdown());	// turn off timer 
		
		if(!noTimer)
		{
			waitingTime = time;
			PlayerPrefsHelper.SetFloat("WaitingTime",waitingTime);
		}
		
		if(NGameMenu.Instance != null && NGameMenu.Instance.State == NGameMenu.NGameMenuState.Pause)
		{
			NGameMenu.Instance.OnPlayBackButton_Click();
			
			if(GameMenuCanvas.Instance.pausePanel.activeSelf)
				GameMenuCanvas.Instance.pausePanel.SetActive(false);
			
			if(!GameMenuCanvas.Instance.menuPanel.activeSelf)
				GameMenuCanvas.Instance.menuPanel.SetActive(true);
		}
		
		transform.parent.gameObject.SetActive(false);
		enabled = false;
	}
	
	private void GoTimer2()
	{
		if(time > 0)
		{
			if(time >= 60)
			{
				min = (int)time / 60; // 9 мин
				sec = (int)time - min * 60; 
				
				if(min < 10)
					minutesPad = "0";
				else
					minutesPad = string.Empty;
				
				if(sec < 10)
					secondsPad = "0";
				else
					secondsPad = string.Empty;
				
				timer.text = "ENERGY COUNTDOWN: " + minutesPad + min.ToString() + ":" + secondsPad + sec.ToString();
			}
			else
			{
				if(time < 10)
					timer.text = "ENERGY COUNTDOWN: 00:0" + time.ToString();
				else
					timer.text = "00:" + time.ToString();
			}
		}
	}
	
	private void GoTimer()
	{
		if(time > 0)
		{
			if(time >= 60)
			{
				min = (int)time / 60; // 9 мин
				sec = (int)time - min * 60; 
				
				if(min < 10)
					minutesPad = "0";
				else
					minutesPad = string.Empty;
				
				if(sec < 10)
					secondsPad = "0";
				else
					secondsPad = string.Empty;
				
				timer.text = "ENERGY COUNTDOWN: " + minutesPad + min.ToString() + ":" + secondsPad + sec.ToString();
			}
			else
			{
				if(time < 10)
					timer.text = "ENERGY COUNTDOWN: 00:0" + time.ToString();
				else
					timer.text = "00:" + time.ToString();
			}
			time--;
		}
		else
		{
			IfRewardedShown();
		}
	}
	
	private void OnDestroy()
	{
		UnSubscribe();
	}
	
	private void CheckButton()
	{
		if (AdsManager.instance.IsRewardReady() == true)
		{
			rewardButton.GetComponent<Image>().sprite = rewardActive;
		}
		else
		{
			rewardButton.GetComponent<Image>().sprite = rewardNotActive;
		}
	}
	
	private void OnDisable()
	{
		if(IsInvoking("CheckRewardButton"))
			CancelInvoke("CheckRewardButton");
		
		UnSubscribe();
	}
		
	private void CheckRewardButton()
	{
		if(!PlayerPrefsHelper.HasKey("RewardTime"))
		{
			CheckButton();
		}
		else
		{
			rewardTime = Convert.ToDateTime(PlayerPrefsHelper.GetString("RewardTime", String.Empty));
			now = DateTime.Now;
			seconds = (int)(now - rewardTime).TotalSeconds;
			
			if(seconds < wait)
			{
				rewardButton.GetComponent<Image>().sprite = rewardNotActive;
			}
			else
			{
				PlayerPrefsHelper.DeleteKey("RewardTime");
				CheckButton();
			}
		}
	}
	
	private void OnEnable()
	{
		if(!IsInvoking("CheckRewardButton"))
			InvokeRepeating("CheckRewardButton", 0f, 5f);
		
		CheckTimer();
		
		Subscribe();
	}
	
	private void CheckTimer()
	{
		if(EnergyMenuPanelCanvas.instance.timer)
		{
			timer.gameObject.SetActive(true);
			goTimer = true;
			StartCoroutine(ShowEnergyCoutdown());
		}
		else
		{
			timer.gameObject.SetActive(false);
			goTimer = false;
			StopCoroutine(ShowEnergyCoutdown());	// turn off timer 
		}
	}
	
	IEnumerator ShowEnergyCoutdown()
	{
		time = EnergyMenuPanelCanvas.GlobalEnergyWaitingTime - EnergyMenuPanelCanvas.instance.seconds;
		
		NewEnergyCountdown();
		
		if(PlayerPrefsHelper.GetInt("Energy",0) == 0)
			timer.text = string.Empty;
		
		yield return new WaitForSecondsRealtime(1.0f);
		StartCoroutine(ShowEnergyCoutdown());
	}
	
	private void NewEnergyCountdown()
	{
		
		if(time >= 60)
			{
				min = (int)time / 60; // 9 мин
				sec = (int)time - min * 60; 
				
				if(min < 10)
					minutesPad = "0";
				else
					minutesPad = string.Empty;
				
				if(sec < 10)
					secondsPad = "0";
				else
					secondsPad = string.Empty;
				
				timer.text = "ENERGY COUNTDOWN: " + minutesPad + min.ToString() + ":" + secondsPad + sec.ToString();
			}
			else
			{
				if(time < 10)
					timer.text = "ENERGY COUNTDOWN: 00:0" + time.ToString();
				else
					timer.text = "ENERGY COUNTDOWN: 00:" + time.ToString();
			}
	}
	
	private void SetReward()
	{
		PlayerPrefsHelper.SetString("RewardTime", DateTime.Now.ToString());
	}
	
	public static void Set()
	{
		if (!PlayerPrefsHelper.HasKey("EnergyTime"))
		{
			PlayerPrefsHelper.SetString("EnergyTime", DateTime.Now.ToString());
		}
	}
	
	public static void Delete()
	{
		if (PlayerPrefsHelper.HasKey("EnergyTime"))
		{
			PlayerPrefsHelper.DeleteKey("EnergyTime");
		}
	}
	
	public void BuyFailEnergy(PELLATORItemBase temp)
	{
		AdsManager.instance.ShowUsualAds();
	}
	
	public void BuyFailFullPack(PELLATORItemBase temp)
	{
		AdsManager.instance.ShowUsualAds();
	}
	
	public void BuyINAPPEnergy(PELLATORItemBase temp)
	{
		SoundPlayer.Instance.Play("menu_buy");
		
		PlayerPrefsHelper.SetInt("Energy", 0);
		PlayerPrefsHelper.SetInt("EnergyBought", 1);
		
		transform.parent.gameObject.SetActive(false);
		if (NGameMenu.Instance)
		{
			NGameMenu.Instance.OnPlayBackButton_Click();
			Destroy(EnergyMenuPanelCanvas.instance.gameObject);
		}
		
		if (goTimer)
		{
			goTimer = false;
		}
		
		UnSubscribe();
	}
	
	public void BuyINAPPEnergy()
	{
		SoundPlayer.Instance.Play("menu_buy");
		
		transform.parent.gameObject.SetActive(false);
		if (NGameMenu.Instance)
		{
			NGameMenu.Instance.OnPlayBackButton_Click();
			Destroy(EnergyMenuPanelCanvas.instance.gameObject);
		}
		
		if (goTimer)
		{
			goTimer = false;
		}
		
		UnSubscribe();
	}
	
	public void BuyINAPPFullPack(PELLATORItemBase temp)
	{
		PlayerPrefsHelper.SetInt("Energy", 0);
		PlayerPrefsHelper.SetInt("EnergyBought", 1);
		
		AMEvents.Ad.Banner.DisableAd();
		PlayerPrefsHelper.SetInt("NoAds", 1);
		PlayerPrefsHelper.SetInt("FullPack", 1);

        if (NGameMenu.Instance)
		{
			NGameMenu.Instance.OnPlayBackButton_Click();
			Destroy(EnergyMenuPanelCanvas.instance.gameObject);
		}
		
		if(goTimer)
		{
			goTimer = false;
		}
		
		UnSubscribe();
		transform.parent.gameObject.SetActive(false);
	}
	
	public void BuyINAPPFullPack()
	{
		PlayerPrefsHelper.SetInt("Energy",0);
		PlayerPrefsHelper.SetInt("EnergyBought",1);
		
		AMEvents.Ad.Banner.DisableAd();
		PlayerPrefsHelper.SetInt("NoAds",1);
		PlayerPrefsHelper.SetInt("FullPack",1);

        if (NGameMenu.Instance)
		{
			NGameMenu.Instance.OnPlayBackButton_Click();
			Destroy(EnergyMenuPanelCanvas.instance.gameObject);
		}
		
		if(goTimer)
		{
			goTimer = false;
		}
		
		UnSubscribe();
		transform.parent.gameObject.SetActive(false);
	}
	
	private void ShowNoNet()
	{
		noNet.SetActive(true);
	}
	
	#region Subscribe
	
	private void Subscribe()
	{
		AdsManager.RewardReadyEvent += SetButtonActive_admob;
		CustomeIAP.SuccessPurchase += UnityIAPShop_BuyInapp;
	}
	
	private void UnityIAPShop_BuyInapp(int id, bool isConsumable)
	{
		if (!isConsumable)
		{
			if (id == 1)
			{
				BuyINAPPEnergy();
			}
			else if (id == 2)
			{
				BuyINAPPFullPack();
			}
		}
	}
	
	private void UnSubscribe()
	{
		AdsManager.RewardReadyEvent -= SetButtonActive_admob;
		CustomeIAP.SuccessPurchase -= UnityIAPShop_BuyInapp;
	}
	
	private void MusicOff()
	{
		if (MusicPlayer.Instance != null)
		{
			MusicPlayer.Instance.Volume = 0f;
			if (MusicPlayer.Instance.GetComponentInChildren<AudioSource>() != null)
				MusicPlayer.Instance.GetComponentInChildren<AudioSource>().volume = 0f;
		}
	}
	
	private void MusicOn()
	{
		if (MusicPlayer.Instance != null)
		{
			MusicPlayer.Instance.Volume = 0.7f;
			if (MusicPlayer.Instance.GetComponentInChildren<AudioSource>() != null)
			{
				MusicPlayer.Instance.GetComponentInChildren<AudioSource>().Play();
				MusicPlayer.Instance.GetComponentInChildren<AudioSource>().volume = UserSettings.MusicVolume;
			}
		}
	}
	
	#endregion
}
