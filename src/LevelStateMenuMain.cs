/*
 * Runs the main menu state. It switches to the menu camera and hides level assets. Its per-frame
 * update asks for a player name when none is set, shows each game news item once and runs a
 * two-second fade before moving to LevelStateLaunch. Menu buttons lead to the launch fade, the
 * highscores or the shop, but are ignored while fading and for one second after any popup. A
 * static debug GUI, drawn only when debug controls are enabled, offers test actions on player
 * level, caches, prefs and reward rolls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;


public class LevelStateMenuMain : AbstractFSMState
{
    public LevelStateMenuMain(string stateName, params AbstractPanelDeclarations[] panelDeclarations) 
		: base(stateName, new List<AbstractPanelDeclarations>(panelDeclarations))
	{
	}
 
    private bool ShowPlayerNamePopup { get; set; }
    /// <summary>
    /// Reward strings from the debug Gamble button; they are static so the labels keep their values
    /// between OnGUI calls and across state entries.
    /// </summary>
    static string debugSimRewardBox1 = string.Empty;
    static string debugSimRewardBox2 = string.Empty;
    
	private LevelController LevelController { get; set; }
	private bool DoFadeToBlack { get; set; }
	private float FadeToBlackTime { get; set; }
    private float TimeSinceLastGameNewsCheck { get; set; }
    /// <summary>
    /// Seconds since a popup was last visible; OnNGUIButton ignores presses while this is under 1.
    /// </summary>
    private float TimeSinceLastPopup { get; set; }
    
    
	protected override void OnInitialize() 
	{
        LevelController = GameController.Instance.LevelController;
        ShowPlayerNamePopup = false;
        TimeSinceLastPopup = 0;
    }

	protected override void OnEnter(object onEnterParams) 
	{
        DoFadeToBlack = false;
        FadeToBlackTime = 0.0f;
        TimeSinceLastGameNewsCheck = 0;

        GameController gc = GameController.Instance;

		LevelController.LevelCameraController.SetCurrentCamera(LevelCameraIds.CamMenu.ToString());

		gc.MainMenuController.EnableStateSpecificItems(true);
		LevelController.LevelAssetsController.EnableAssets(false);

        string playerName = gc.PlayerName;
        if (string.IsNullOrEmpty(playerName))
        {
            ShowPlayerNamePopup = true;
        }

        // A debug start level skips the menu and goes straight into launch unless a name is still
        // needed; LevelStateLaunch clears the name, so this happens once.
        if (!ShowPlayerNamePopup && !string.IsNullOrEmpty(DraroviaGlobals.debugStartLevelName))
        {
            ChangeState("LevelStateLaunch", null);
        }


        if (Options.IsMusicEnabled && !AudioController.IsPlaying("jingle"))
        {
            AudioController.Play("jingle");
        }
    }

    protected override void OnUpdate() 
	{
        TimeSinceLastPopup += Time.deltaTime;

        // Reset on every frame a popup is shown, so the count only starts once it closes.
        if (AbstractPopup.PopupVisible)
        {
            TimeSinceLastPopup = 0;
        }

        TimeSinceLastGameNewsCheck += Time.deltaTime;

        // Waits 0.75 seconds into the state and for any other popup to close. The flag is cleared
        // when the popup opens and set again by OnPopupEnterNameDismissed if the name comes back
        // empty.
        if (ShowPlayerNamePopup && TimeInState > 0.75f && !AbstractPopup.PopupVisible)
        {
            GameController.Instance.PopupHelper.ShowPopupTextInput(OnPopupEnterNameDismissed, Loca.Get("Popup.EnterName.Title"), Loca.Get("Popup.EnterName.Text"), string.Empty);
            ShowPlayerNamePopup = false;
        }

		if (DoFadeToBlack)
		{			
            if (Options.IsMusicEnabled)
            {
                AudioController.Stop("jingle", 2.0f);
            }
            
			FadeToBlackTime += Time.deltaTime;
			// Two seconds matches the camera transition length given in SwitchToLaunch, so the
			// state changes when the camera move ends.
			if (FadeToBlackTime >= 2.0f)
			{
				ChangeState("LevelStateLaunch", null);
			}
		}

        // News is polled about once a second rather than every frame.
        if (TimeSinceLastGameNewsCheck > 1.0f)
        {
            CheckGameNews();
            TimeSinceLastGameNewsCheck = 0;
        }
	}


    private void CheckGameNews()
    {
        if (DoFadeToBlack)
        {
            return;
        }

        if (GameController.Instance.LatestGameNews != null)
        {
            string newsId = GameController.Instance.LatestGameNews.NewsId;
            if (!string.IsNullOrEmpty (newsId))
            {
                // The news id is stored as a flag before the popup shows, so each item appears
                // only once while the stored prefs are kept. It is held back while a name popup is
                // pending or another popup is visible, and retried a second later.
                if (!ShowPlayerNamePopup && !AbstractPopup.PopupVisible && !EncryptedPlayerPrefs.GetBool(newsId, false))
                {
                    EncryptedPlayerPrefs.SetBool(newsId, true);

                    string title = GameController.Instance.LatestGameNews.NewsTitle;
                    string text = GameController.Instance.LatestGameNews.NewsText;
                    GameController.Instance.PopupHelper.ShowPopupOk(title, text);
                }
            }
        }
    }


    private void SwitchToLaunch()
    {
        // Guarded so repeated presses do not restart the fade timer or the camera move.
        if (!DoFadeToBlack)
        {            
            DoFadeToBlack = true;
            FadeToBlackTime = 0.0f;
            FadeInOutCS.FadeToTexture();
            this.LevelController.LevelCameraController.SetCurrentCamera (LevelCameraIds.CamMenuFadeIn.ToString(), true, 2.0f);
        }
    }
	

	protected override void OnLeave() 
	{
	}
	
	protected override void OnGUI() 
	{
        if (DraroviaGlobals.enableDebugControls)
        {
             if (!AbstractPopup.PopupVisible)
             {
                DrawDebugGUI();
            }
            
            if (DraroviaGlobals.enableDebugControls && GUI.Button(new Rect(0, Screen.height - 30, 90, 30), "Console(F12)"))
            {
                OnScreenConsole.Instance.ToggleEnabled();
            }
        }
	}

    protected override void OnNGUIButton(GameObject sender)
    {
        if (DoFadeToBlack)
        {
            return;
        }

        // Presses within one second of a popup being visible are dropped.
        if (TimeSinceLastPopup < 1)
        {
            return;
        }
        
        // Buttons are matched by game object name; other names do nothing.
        switch(sender.name)
        {
            case @"button_new_game":
                SwitchToLaunch();
                break;
            case @"button_highscores":
                ChangeState("LevelStateViewHighscores", null);
                break;
            case @"button_shop":
                ChangeState("LevelStateToyBox", null);
                break;
        }

    }

    private void OnPopupEnterNameDismissed(AbstractPopup popup, PopupOption option)
    {
        PopupTextInput textInput = popup as PopupTextInput;

        if (textInput != null)
        {
            string newName = textInput.inputPlayerName.text;

            // An empty name re-arms the popup, which OnUpdate shows again once no popup is
            // visible.
            if (string.IsNullOrEmpty(newName))
            {
                ShowPlayerNamePopup = true;
            }
            else
            {
				string oldPlayerName = GameController.Instance.PlayerName;
                GameController.Instance.PlayerName = newName;

                // A different player name clears the stored longest flight, which
                // LevelStateSubmitData compares against to decide whether to submit a ghost.
                if (newName != oldPlayerName)
                {
                    GameController.Instance.ResetPreviousLongestFlight();
                }
            }
        }
       
    }

    /// <summary>
    /// Immediate-mode GUI, rebuilt on every OnGUI call; a button press acts in the same call in
    /// which the button is drawn.
    /// </summary>
    public static void DrawDebugGUI()
    {
        GUI.color = Color.black;
        GUILayout.Label (@"Reminder: Set DraroviaGlobals.enableDebugControls to false for release builds!!! (isOuyaPlatform = " + DraroviaGlobals.isOuyaPlatform + ")");
        GUI.color = Color.white;

        if (GameController.Instance.DebugMenuActive == true)
            {
				if (GUILayout.Button(@"Hide Debug Menu", GUILayout.Height (50), GUILayout.Width(280)))
				{
                    
					GameController.Instance.DebugMenuActive = false;
				}
			
                if (GUILayout.Button (@"+1 PlayerLevel", GUILayout.Height (50), GUILayout.Width(280)))
                {
                    GameController.Instance.PlayerLevel++;
                    GameController.Instance.GameStatsController.ReportEvent(new PlayerLevelUpEvent(GameController.Instance.PlayerLevel));
                }

                // Deletes only the files directly inside the download folder; Directory.GetFiles
                // does not descend into subfolders.
                if (GUILayout.Button(@"Clear DownloadCache (needs manual restart)", GUILayout.Height(50), GUILayout.Width(280)))
                {
                    // Delete local disk cache of unity (does not seem to work)
                    Caching.CleanCache();

                    // In any case; delete downloadable path completely
                    Array.ForEach(Directory.GetFiles(DraroviaGlobals.DownloadableFolderPath), delegate(String localFilePath)
                    { File.Delete(localFilePath); });
                }     
                
                if (GUILayout.Button(@"Clear Player Prefs", GUILayout.Height(50), GUILayout.Width(280)))
                {
                    PlayerPrefs.DeleteAll();
                } 
                
                if (GUILayout.Button(@"LemmingSmash", GUILayout.Height (50), GUILayout.Width(280)))
                {
                    LoadingScreen.LoadNextLevel(@"lemming_smash", true);
                }
                
                // Sends a made-up product, with one id for every store, straight to the purchase
                // path.
                if (GUILayout.Button (@"Buy coins", GUILayout.Height (50), GUILayout.Width(280)))
                {
                    AbstractFSMState.log.Debug(Logger.User.Rainer, @"Triggered fake product purchase");
                    ToyBoxIAPProduct fakeProduct = new ToyBoxIAPProduct();
                    fakeProduct.ProductId = @"lr_coins_1";
                    fakeProduct.ProductIdApple = @"lr_coins_1";
                    fakeProduct.ProductIdGoogle = @"lr_coins_1";
                    fakeProduct.ProductIdOUYA = @"lr_coins_1";
                    GameController.Instance.ToyBoxManager.PurchaseIAPProduct(fakeProduct);
                }
                
                GUILayout.BeginHorizontal();
                    if (GUILayout.Button (@"Gamble", GUILayout.Height (50), GUILayout.Width(280)))
                    {
                         // Rolls two simulated reward boxes, each worth either a consumable with
                         // an amount or a coin sum, and stores the text for the labels beside the
                         // button.
                         for (int gambleIndex = 0; gambleIndex < 2; gambleIndex++)
                         {
                             NGUIRewardBox.RewardTypeEnum rewardType = NGUIRewardBox.GetRandomRewardType();
                            string rewardString = string.Empty;

                            if (rewardType == NGUIRewardBox.RewardTypeEnum.Consumables)
                            {
                             AbstractToyBoxItemConsumable consumableItem = GameController.Instance.ToyBoxManager.GetRandomConsumable();
                             int consumableAmount = NGUIRewardBox.GetRandomConsumableAmount();
                             rewardString = Loca.Get (consumableItem.locaCodeTitle) + @" x" + consumableAmount;
                             
                            }
                            else
                            {
                                rewardString = NGUIRewardBox.GetRandomCoinsAmount() + @" coins";
                            }

                            if(gambleIndex == 0)
                            {
                                debugSimRewardBox1 = rewardString;
                            }
                            else
                            {
                                debugSimRewardBox2 = rewardString;
                            }
                         }
                    }

                    GUI.color = Color.black;
                    GUILayout.BeginVertical();
                    GUILayout.Label (debugSimRewardBox1);
                    GUILayout.Label (debugSimRewardBox2);
                    GUILayout.EndVertical();
                    GUI.color = Color.white;
                GUILayout.EndHorizontal();
			}
			else
			{					
				if (GUILayout.Button (@"Show Debug Menu", GUILayout.Height(50), GUILayout.Width(280)))
				{
					GameController.Instance.DebugMenuActive = true;
				}
			}
        
            GUILayout.Label (DraroviaGlobals.ClientVersion);
    }

}
