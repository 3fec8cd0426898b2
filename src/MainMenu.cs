/*
 * Runs the main menu scene. Start sets up the scene: it shows the menu ad, calls Constants.reset,
 * seeds default preferences, fills the currency and XP displays, and starts a coroutine that
 * redraws the energy bar every ten seconds. The play button sends the player into the first
 * unfinished tutorial level or opens level selection. loadGameplayScene spends energy, slides the
 * active panel away, then fades and loads the next scene. currentView, the isIAPView and
 * isEnergyView flags, and ignoreInput together decide what the back button does. The TapdaqManager
 * menu ad is hidden and shown again around these transitions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	public enum View
	{
		START,
		STORE,
		LEVELS,
        MODES
	}

	public enum LevelType
	{
		SERIAL,
		RANDOM,
		SPECIAL
	}

    public GameObject waitingBG;
    public GameObject TopBar;
    public GameObject    ModeObj;
    public CameraFade fadeOverlay;
    public GameObject door;
    public GameObject player;
	public GameObject StorePrefab;
	public GameObject StoreScreen;
	public GameObject StoreButton;
	public GameObject PlayButton;
	public GameObject LeaderBoardButton;
	public GameObject energyFillButton;
	public Animator anim;


	public AnimateTweenUsingPositionArray BackButton;
	public AnimateTweenUsingPositionArray Energy;
	public AnimateTweenUsingPositionArray Notification;
	public AnimateTweenUsingPositionArray LevelsMain;
	public AnimateTweenUsingPositionArray LevelScreen;
	public AnimateTweenUsingPositionArray RiotLevelScreen;
	public AnimateTweenUsingPositionArray RateUs;
	public AnimateTweenUsingPositionArray LevelUp;
	public AnimateTweenUsingPositionArray IAPScreen;

    public TextMesh connectingScreenTxt;
	public TextMesh coinCurrency;
	public TextMesh cashCurrency;
	public TextMesh energyFillText;
	public TextMesh levelNumber;
	public Transform levelBar;
	public TextMesh levelUpScreenVal;
	public TextMesh levelUpScreenReward;
	public GameObject WeaponLockingItem;
	public TextMesh energyTime;
	/// <summary>
	/// Holds the energy panel text as it was at Start, so OnEnergyPressed can restore it after
	/// showing the full-energy message.
	/// </summary>
	string energyFillDefault;
	public LevelButtonsInitializer levels;
	//////////  Content

	public LevelType selectedLevelType;
	public View currentView;
	/// <summary>
	/// True while the energy panel is open; the back button closes that panel before looking at
	/// currentView.
	/// </summary>
	bool isEnergyView;
	bool isHealthView;
	bool isLeaderboardView;
	/// <summary>
	/// While true, the back button is handed to IAPScreenManager.onBACK, and its return value
	/// decides whether this flag stays set.
	/// </summary>
	public bool isIAPView;

	/// <summary>
	/// When true, OnBackButtonPressed returns at once. It is set during item selection, level-up
	/// and rate-us screens and while the coin purchase screen slides in.
	/// </summary>
	private bool ignoreInput;
    bool isOnConnectingScreen;

	public AudioSource energyRefillSound;
	public AudioSource energyConsumedSound;
	public AudioSource levelUpSound;
	public Animator playerAnim;
	public bool isAttacking;
	private bool isShowingConnectingForLeaderboard;
	private bool loadingEnergy;
	public EnergyBar mEnergyBar;

	/// <summary>
	/// Each static event starts with an empty delegate, so it can be raised without a null check
	/// even when nothing subscribes.
	/// </summary>
	public static event Action OnPlayPressed = delegate { };
	public static event Action OnPlayFromStore = delegate { };
	public static event Action OnLevel1Pressed = delegate { };
	public static event Action OnUpgradePressedEvent = delegate { };
	public static event Action OnBackPressed = delegate { };

	public static bool IsTutorialAllowed =false;
	public void SetIgnoreInput(bool flag)
	{
		ignoreInput = flag;
	}

	void setDefaultLevels()
	{
		// set default values
		PreferenceManager.setLevelUnlocked(1);
	}

	/// <summary>
	/// Loops until the coroutine is stopped with this component. Energy gained in the meantime
	/// shows on the bar up to ten seconds late.
	/// </summary>
	IEnumerator UpdateEnergyBar()
	{
		while(true)
		{
			mEnergyBar.updateBar(EnergyManager.EnergyValue);
			yield return new WaitForSeconds(10);
		}

	}


	void Start()
	{
		showTapdaqAd ();
 		if(Constants.isFirstGameLaunch)
		{
			Constants.isFirstGameLaunch = false;
		}
		StartCoroutine(UpdateEnergyBar());
		// Captured before OnEnergyPressed can overwrite the text with the full-energy message.
		energyFillDefault = energyFillText.text;

		fadeOverlay.SetScreenOverlayColor(new Color(0, 0, 0, 0));
		setDefaultLevels();
		PreferenceManager.setitemBought(1);

		// A stored value of 0 means nothing is equipped, so item 1 is equipped; the line above
		// marks it as bought.
		if(PreferenceManager.getItemEquipped() == 0)
			PreferenceManager.setItemEquipped(1);
		
		Constants.level = PreferenceManager.getXP_LEVEL();
		
		mEnergyBar.updateBar(EnergyManager.EnergyValue);

		// GA Analytics 
		if (!Constants.OnNextPressed)
		{
			SingeltonBase<GAManager>.Instance.LogDesignEvent("SplashStart:MainMenuScreen");
		}
		Constants.reset();
		reloadCash();
		Constants.Current_Scene = Constants.Android_Scene.MENU;

		int filled_xp = 1;
		int max_xp = 1;
		// The ref overload fills filled_xp and max_xp; the initial 1s are only the values passed
		// in.
		int xp_level = PreferenceManager.getXP_LEVEL(ref filled_xp, ref max_xp);
		
		
		levelNumber.text = xp_level.ToString();
		
		// Bar width is the fraction of the current level's XP filled; for example, filled_xp
		// 30 of max_xp 120 gives a scale of 0.25. If max_xp came back as zero the scale would be
		// infinite or NaN.
		levelBar.localScale = new Vector3((float)filled_xp / max_xp, 1.0f, 1.0f);
		InAppHandler.initialize();
		reloadCash();
		// When returning from a level with Next pressed, the menu goes straight on to play;
		// OnPlayButtonPressed clears the flag.
		if(Constants.OnNextPressed)
		{
			OnPlayButtonPressed();

		}

	}

	/// <summary>
	/// Polls once a second while an ad is available but not loaded, for at most seven tries, then
	/// hides the waiting background. If no ad is available, it hides after 0.1 s.
	/// </summary>
	IEnumerator CheckAdLoad()
	{
        int i = 0;
        while (!FindObjectOfType<TapdaqManager>().getIsMainMenuAdLoaded() && i < 7 && FindObjectOfType<TapdaqManager>().isAdAvailable)
        {
			yield return new WaitForSeconds(1f);
            i++;
        }
        yield return new WaitForSeconds(0.1f);
        waitingBG.SetActive(false);
	}

	public void hideTapdaqAd()
	{
        setInGame( true);
        FindObjectOfType<TapdaqManager>().HideMainMenuAd();
	}
    /// <summary>
    /// hideTapdaqAd sets this to true before hiding the ad, and showTapdaqAd sets it to false
    /// before showing it.
    /// </summary>
    void setInGame(bool value)
    {
        FindObjectOfType<TapdaqManager>().mainMenu.inInGame = value;
    }

    void showTapdaqAd()
    {
        setInGame(false);
        FindObjectOfType<TapdaqManager>().showMainMenu();
    }
	void SetTopBarForRestScreens()
	{
	}

    public bool IsStartScreen()
    {
        if (currentView == View.START)
        {
            return true;
        }
        return false;
    }

	void onStorePressed()
	{
		StorePrefab.GetComponent<NewStoreScript>().refreshItems();
		
		int i = PreferenceManager.getItemEquipped();
		// Scrolls to the equipped item at 0.1 per item: item 4 gives (4-1)*0.1 = 0.3. Items 0 and
		// 1 both map to 0.
		StoreScreen.GetComponentInChildren<tk2dUIScrollableArea>().SetScrollPercentWithoutEvent(((i-1 == -1)?0:i-1) * 0.1f);
		
		BackButton.MoveToPostion (0, false);
		PlayButton.SetActive (false);
		currentView = View.STORE;
		// The store swings in from -180 degrees, the angle the back button rotates it to.
		LeanTween.rotateZ(StoreScreen, 0f, 0.5f).setEase(LeanTweenType.easeOutBack);
		// Analytics
		SingeltonBase<GAManager>.Instance.LogDesignEvent("Store");

	}
	
	/// <summary>
	/// Blocks the back button for 0.9 s. Invoke calls the method by name, so renaming
	/// SelectionAnimationEnded breaks the call.
	/// </summary>
	public void ItemSelected()
	{
		ignoreInput=true;
		Invoke("SelectionAnimationEnded",.9f);
	}
	
	void SelectionAnimationEnded()
	{
		ignoreInput=false;
	}

	/// <summary>
	/// These subscriptions are removed in OnDisable, so handlers are not added twice when the menu
	/// is re-enabled.
	/// </summary>
	void OnEnable()
	{
		AdManager.LoadMopubVideo();
		InAppHandler.AdStatusRecieved += AdStatus;
		InAppHandler.CashPurchased += updateCash;
        StartCoroutine(CheckAdLoad());
	}

    void OnDisable()
	{
		InAppHandler.AdStatusRecieved -= AdStatus;
        InAppHandler.CashPurchased -= updateCash;
    }
    void Update()
    {
    }
    void AdStatus(bool status)
	{
		print ("Ad Status = "+status);

		// Only a true status sets AdsRemoved; false leaves the stored value unchanged.
		if(status == true)
		{
			PreferenceManager.AdsRemoved = true;
		}
	}

	void updateCash(int c)
	{
		print ("Coins bought"+c);

		reloadCash();
	}

	public void reloadCash()
	{
		coinCurrency.text = ""+PreferenceManager.getPlayerCoins();
		cashCurrency.text = ""+PreferenceManager.getPlayerCash();
	}

	void OnMoreGamePressed()
	{
	}

	/// <summary>
	/// Tutorial flags are checked in order, and the first one not equal to 1 picks level 1 to 5.
	/// For example, movement done but fight not gives level 2. These levels load directly with no
	/// energy check. Once all tutorials are done, a first launch goes through loadGameplayScene,
	/// which spends energy; otherwise the level selection opens.
	/// </summary>
	public void OnPlayButtonPressed()
	{
		hideTapdaqAd();
		LeanTween.rotateY (door, -70f, 1f);

		if(PreferenceManager.getMovementtutorial() != 1)
		{
			Constants.Selected_Level=1;
			StartCoroutine(loadLevelAfterDelay());
		}
		else if(PreferenceManager.getFighttutorial() != 1)
		{
			Constants.Selected_Level=2;
			StartCoroutine(loadLevelAfterDelay());
		}
		else if(PreferenceManager.GetFireExtinguisherTutorial() != 1)
		{
			Constants.Selected_Level=3;
			StartCoroutine(loadLevelAfterDelay());
		}
		else if(PreferenceManager.getcarttutorial() != 1)
		{
			Constants.Selected_Level=4;
			StartCoroutine(loadLevelAfterDelay());
		}
		else if(PreferenceManager.getSuperMovetutorial() != 1)
		{
			Constants.Selected_Level=5;
			StartCoroutine(loadLevelAfterDelay());
		}
		
		else if(PreferenceManager.isFirstLaunch())
		{
			PreferenceManager.setFirstLaunch();
			Constants.Selected_Level=1;

			if (!Constants.OnNextPressed)
			{
				SingeltonBase<GAManager>.Instance.LogDesignEvent("SplashStart:MainMenuScreen:PlayButtonMainMenu");
			}

			loadGameplayScene();
		}
		else
		{
			TopBar.GetComponent<TopBarManipulator>().SetRestScreenBar();
        
			if (!Constants.OnNextPressed)
			{
				SingeltonBase<GAManager>.Instance.LogDesignEvent("SplashStart:MainMenuScreen:PlayButtonMainMenu");
			}

			currentView = View.LEVELS;
			PlayButton.SetActive (false);
			
			levels.refreshLevels();
			
			int _escapeLevel = PreferenceManager.getEscapeLevel();
			
			// Chapter comes from the escape level: 10 or below is chapter 1, 11 to 20 is chapter
			// 2, above 20 is chapter 3. For example, 15 gives chapter 2.
			if(_escapeLevel <= 10)
			{
				levels.Chapter1Call();
			}
			else if(_escapeLevel <= 20)
			{
				levels.Chapter2Call();
			}
			else
			{
				levels.Chapter3Call();
			}
			// The mode object appears 0.25 s later, after the levels panel has started moving in.
			Invoke("animatemode", .25f);
			LevelsMain.MoveToPostion(0, false);
			BackButton.MoveToPostion (0, false, 0.5f);
	}
		// GA Analytics 
		SingeltonBase<GAManager>.Instance.LogDesignEvent("SplashStart:MainMenuScreen:PlayButtonMainMenu:MissionScreen");
		Constants.OnNextPressed = false;
	}
	
	void enterPlayer()
	{
		player.GetComponentInChildren<EnterExitDoor>().overrideMovement = false;
		player.GetComponent<Controller3DExample1>().togglePosition();
	}
	
	/// <summary>
	/// Without enough energy, the energy panel opens instead. Otherwise the panel for the selected
	/// mode slides out, and the scene load starts only in that tween's completion callback.
	/// </summary>
	public void loadGameplayScene()
	{
		// energy fratures
		if (EnergyManager.HasEnoughEnergyToPlay())
		{
			EnergyManager.UseEnergy();
			mEnergyBar.updateBar(EnergyManager.EnergyValue);
			
			if (Constants.SelectedGameMode == Constants.GAME_MODE.STORYMODE)
			{
				LevelScreen.MoveToPostion(1, false, 0f, delegate
				{
					StartCoroutine(loadLevelAfterDelay());
				});
			}
			else if (Constants.SelectedGameMode == Constants.GAME_MODE.RIOT)
			{
				RiotLevelScreen.MoveToPostion(1, false, 0f, delegate
				{
					StartCoroutine(loadLevelAfterDelay());
				});
			}
			else
			{
				LevelsMain.MoveToPostion(1, false, 0f, delegate
				{
					StartCoroutine(loadLevelAfterDelay());
				});
			}
			
		}
		else
		{
			OnEnergyPressed();
		}
	}
	
	/// <summary>
	/// Waits two seconds after starting the fade to black before changing scene. Riot mode loads
	/// hintMode directly; the other modes set the loading target first and go through LoadingScene.
	/// </summary>
	IEnumerator loadLevelAfterDelay()
	{
		// GA Analytics 
		SingeltonBase<GAManager>.Instance.LogDesignEvent("SplashStart:MainMenuScreen:PlayButtonMainMenu:MissionScreen:Mission"+Constants.Selected_Level);
		
		fadeOverlay.StartFade(new Color(0, 0, 0, 1), 5);
		yield return new WaitForSeconds(2);
		
		Constants.Current_Scene = Constants.Android_Scene.GAMEPLAY;
		
		if (Constants.SelectedGameMode == Constants.GAME_MODE.RIOT)
		{
			Application.LoadLevel("hintMode"); 
		}
		else
		{
			SwitchScreenScript.Target = "Santa Escape"; 
			Application.LoadLevel("LoadingScene"); 
		}
	}

	// OnButtonPressed
	void OnAdCoinsPressed()
	{
		// Outside the levels view, the top bar switches to the rest-screen layout; in the levels
		// view it already uses that layout.
		if (currentView != View.LEVELS)
		{
			TopBar.GetComponent<TopBarManipulator>().SetRestScreenBar();
		}
		SetIgnoreInput(true);
		Constants.IAPEventFlowString = "IAPScreen";
		SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.IAPEventFlowString);
		isIAPView = true;
		IAPScreen.MoveToPostion(0, false, 0f, delegate
		{
			SetIgnoreInput(false);
		});
	}
	
	// OnButtonPressed
	void OnAdCashPressed()
	{
		// After the purchase screen arrives, SendMessage calls any method named onGetCash on the
		// IAP screen's components.
		SetIgnoreInput(true);
		Constants.IAPEventFlowString = "IAPScreen";
		SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.IAPEventFlowString);
		isIAPView = true;
		IAPScreen.MoveToPostion(0, false, 0f, delegate
		                        {
			IAPScreen.SendMessage("onGetCash");
		});
	}
	
	// OnButtonPressed
	public void OnBackButtonPressed()
	{
		print(currentView);
		if (ignoreInput == true)
		{
			return;
		}
		if (isIAPView == true)
		{
			isIAPView = IAPScreen.GetComponent<IAPScreenManager>().onBACK();
		
			return;
		}
		if (isEnergyView == true)
		{
			isEnergyView = false;
			Energy.MoveToPostion(1, false);
			return;
		}
		if (currentView == View.START)
		{
			Application.Quit();
		}
		else if (currentView == View.STORE)
		{
			BackButton.MoveToPostion (1);
			currentView = View.START;
			PlayButton.SetActive (true);
			LeanTween.rotateZ(StoreScreen, -180f, 0.5f).setEase(LeanTweenType.easeOutBack);
			// Returning from the store plays the player's attack animation for one second.
			StartCoroutine(attackCoroutine());
			LeanTween.moveLocalX(WeaponLockingItem, -1000f, 0.25f);
		}
		else if (currentView == View.LEVELS)
		{
			
			TopBar.GetComponent<TopBarManipulator>().SetMenuScreenBar(true);
			LeanTween.rotateY (door, 0f, 1f);
			currentView = View.START;
			// The menu ad is shown again only after the levels panel finishes moving away.
			LevelsMain.MoveToPostion(1, false, 0, delegate
			{
				backButtonTapdaqAd();
			});
			PlayButton.SetActive(true);
			BackButton.MoveToPostion(1);
		}  
	}
	void backButtonTapdaqAd()
	{
		showTapdaqAd();
	}

	void OnEnergyPressed()
	{
		hideTapdaqAd();
		isEnergyView = true;
		// Integer division: with 250 seconds remaining and 120 seconds per energy, this gives
		// 250/120 + 1 = 3.
		int valEnergy = EnergyManager.RemainingSeconds / EnergyManager.SecondsPerEnergy + 1;
		energyTime.text = valEnergy.ToString();

		// The refill button only appears below the cap, and the full-energy text only at it.
		energyFillButton.SetActive(EnergyManager.EnergyValue < EnergyManager.EnergyValueMax);
		if(EnergyManager.EnergyValue == EnergyManager.EnergyValueMax)
		{
			energyFillText.text= "YOUR ENERGY IS CURRENTLY FULL";
			energyTime.text = " ";
		}
		else
			energyFillText.text = energyFillDefault;
		Energy.MoveToPostion(0, false);
	}

	/// <summary>
	/// Only when the MoPub interstitial is ready does this show the video and add one energy below
	/// the cap, at once rather than after the video. Otherwise the notification panel opens. Either
	/// way the energy panel closes and the bar is redrawn.
	/// </summary>
	void OnEnergyRefillPressed()
	{
		if(MoPubManager.INTERSTITIAL_AD_STATE == MoPubManager.INTERSTITIAL_STATES.IS_READY)
		{
			AdManager.ShowMopubVideo();

			if(EnergyManager.EnergyValue<EnergyManager.EnergyValueMax)
			EnergyManager.incEnergy();
			
			OnEnergyRefillCanceled();
			Methods.playSound(energyRefillSound);
		}
		else
		{
			Notification.MoveToPostion(0, false);
			OnEnergyRefillCanceled();
		}
	}
	
	void OnEnergyRefillCanceled()
	{
		isEnergyView = false;
		Energy.MoveToPostion(1, false);
		mEnergyBar.updateBar(EnergyManager.EnergyValue);
	}
	 /// <summary>
	 /// Cancelling the notification goes back to the energy panel.
	 /// </summary>
	 void onNotificationCanceled()
	{
		Notification.MoveToPostion(1, false);
		OnEnergyPressed();
	}
	 /// <summary>
	 /// Retries the refill after 1 s, called by name through Invoke.
	 /// </summary>
	 void onNotificationRetryPressed()
	{
		Notification.MoveToPostion(1, false);
		Invoke("OnEnergyRefillPressed", 1f);
	}

	/// <summary>
	/// After the level-up panel leaves, the rate-us prompt opens only when the player has not rated
	/// and the XP level is 2 or 5. Input stays blocked until the player picks an answer.
	/// </summary>
	void OnLevelUpContinuePressed()
		{
			SetIgnoreInput(false);
			LevelUp.MoveToPostion(1, false, 0f, delegate
			{
            if (PreferenceManager.HasRatedUs == false)
                {
                    // show rate us screen at level 2 or 5
                    if (PreferenceManager.getXP_LEVEL() == 2 || PreferenceManager.getXP_LEVEL() == 5)
                    {
                        RateUs.MoveToPostion(0, false);
                        SetIgnoreInput(true);
                    }
                }
			});
		}

		void ShowLevelUpScreen(int level)
		{
			SetIgnoreInput(true);
			levelUpScreenVal.text = level.ToString();
			LevelUp.MoveToPostion(0, false);
			Methods.playSound(levelUpSound);
		}
        void RateUsYES()
        {
            // Opens the store page for this app's identifier, then records the rating the same way
            // as declining.
            Application.OpenURL("market://details?id=" + Application.identifier);
            RateUsNO();
        }
		void RateUsNO()
		{
			PreferenceManager.HasRatedUs = true;

			RateUs.MoveToPostion(1, false);
			SetIgnoreInput(false);
		}
        /// <summary>
        /// Unlike the other two answers, this leaves HasRatedUs unset, so the prompt can appear
        /// again at level 5.
        /// </summary>
        void RateUsLATER()
        {
            RateUs.MoveToPostion(1, false);
            SetIgnoreInput(false);
        }
	
	#region ATTACK
	/// <summary>
	/// Keeps Attacking true on the player animator for one second.
	/// </summary>
	IEnumerator attackCoroutine()
	{
		OnAttackStart();
		yield return new WaitForSeconds(1f);
		OnAttackEnd();
	}
		
	public void OnAttackStart()
	{
		isAttacking = true;
		UpdateAttackStateMachine();
    }
		
	/// <summary>
	/// Also resets AttackVal to 0, so the next attack starts from that value.
	/// </summary>
	public void OnAttackEnd()
	{
		isAttacking = false;
		UpdateAttackStateMachine();
		playerAnim.SetFloat("AttackVal", 0f);
	}
		
	void UpdateAttackStateMachine()
	{
		print("playerAnim.GetFloat('AttackVal'): " + playerAnim.GetFloat("AttackVal"));
        playerAnim.SetBool("Attacking", isAttacking);
	}
	#endregion	
	
	
	public void animatemode()
	{
		ModeObj.SetActive (true);
	}

	public void OnLeaderboardPressed()
	{
		PlayServicesManager.ShowLeaderboard();
	}
}
