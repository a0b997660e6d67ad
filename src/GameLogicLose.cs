/*
 * Runs the level-lost sequence as a coroutine once play has failed. OnStart blocks shooting with
 * the Lose reason, and OnFinish lifts that block. LogicCoroutine waits for hanging bubbles and
 * particles to clear, then records the loss. It may offer one continue per level through either a
 * rate popup or a video-or-coin popup. If a continue is taken, it drops five bubbles and ends.
 * Otherwise it shows the lose popup with ads and then restarts the level or loads the level scene.
 * The popup callbacks and the coroutine share m_usedHasReplenishment.
 */
using System.Collections;
using UnityEngine;

using SolneDex.Bubble.Data;
using SolneDex.Bubble.Audio;
using SolneDex.Bubble.Level;
using SolneDex.Bubble.Play.Event;
using SolneDex.Bubble.GameUI;
using SolneDex.Scene;
using SolneDex.Advertisement;
using SolneDex.Analytics;
using SolneDex.UI;

namespace SolneDex.Bubble.Play.Logic
{

public class GameLogicLose : BaseGameLogic
{
    private GamePlayScene playScene;

	// temperate flags
	bool _replenishmentDialogComplete;
	bool _retryLevel;
	bool _quitLevel;
	bool _freeVideoDialogOver;
	bool _freeVideoOk;

	/// <summary>
	/// Set by the rate, video and coin button callbacks when a continue is granted. LogicCoroutine
	/// reads it to choose between dropping extra bubbles and running the fail flow.
	/// </summary>
	bool m_usedHasReplenishment; // flag that if the user as in the game

    protected override void Start()
    {
        base.Start();
        playScene = GamePlayScene.Instance;
    }

	/// <summary>
	/// Clears every per-run flag before base.OnStart, so a flag left over from an earlier loss
	/// cannot leak into this one.
	/// </summary>
	protected override void OnStart()
	{
		// reset flags
		_replenishmentDialogComplete = false;
		_retryLevel = false;
		_quitLevel = false;
		_freeVideoDialogOver = false;
		_freeVideoOk = false;

		m_usedHasReplenishment = false;

		// lock shoot
		ShootLogic.BlockReasonType type = ShootLogic.BlockReasonType.Lose;

		// The block uses the Lose reason, and OnFinish removes it with the same reason, so the two
		// calls must stay paired.
		ShootLogic sl = ObjectExtension.FindObjectOfTypeInCache<GameMode>(this).m_logicManager.m_shootLogic;
		sl.Block(type);

		base.OnStart();
	}

	protected override void OnFinish(bool isCompleted)
	{
		// unlock
		ShootLogic.BlockReasonType type = ShootLogic.BlockReasonType.Lose;
		
		ShootLogic sl = ObjectExtension.FindObjectOfTypeInCache<GameMode>(this).m_logicManager.m_shootLogic;
		sl.UnBlock(type);

		base.OnFinish(isCompleted);
	}

	/// <summary>
	/// Returns true only when m_args exists and its "from" entry is the string "menu". A missing
	/// key or a value that is not a string makes the "as" cast yield null, so the result is false.
	/// </summary>
	private bool IsFromMenu()
	{
		if(m_args != null && (m_args["from"] as string) == "menu")
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Hides the native ad and shows the rate popup, then waits until the popup is inactive. The
	/// Rate button records the level as rated, turns ads off for the next resume, opens the rating
	/// prompt and grants the continue. Closing the popup any other way grants nothing.
	/// </summary>
	IEnumerator ShowRateSupplementDialog()
	{
		AdvertisementManager advManager = AdvertisementManager.Instance;
		advManager.NativeAdHide();

		PlaySceneSettings playSceneSettings = ObjectExtension.FindObjectOfTypeInCache<PlaySceneSettings>(this);

		UIRateSupplementPopup ratePopup = UIManager.Instance.ShowPopup(UIPopupNameType.RateSupplement).GetComponent<UIRateSupplementPopup>();

		ratePopup.m_onButtonRateClickEvent += () =>
		{
			UIManager.Instance.HidePopup(UIPopupNameType.RateSupplement);

			// set video supplement as rate
			Player player = Player.Instance;
			player.RecordUserRatedLevel(playSceneSettings.m_levelName);	// must be called on play ui loaded

			// set ad free
			AdvertisementManager.Instance.SetResumeAdOffNextTime();

			HtRating.ShowRating();

			m_usedHasReplenishment = true;
			
		};

		// Polls each frame. The coroutine ends as soon as the popup object is deactivated,
		// whichever way that happened.
		while(ratePopup.gameObject.activeSelf)
			yield return null;
	}

	/// <summary>
	/// The local ok and the shared m_usedHasReplenishment are both set inside the button callbacks.
	/// The Free button starts the video with an empty completion callback and grants the continue
	/// right away.
	/// </summary>
	IEnumerator ShowFreeVideoSupplementDialog()
	{
		bool ok = false;
		UIFreeVideoPopup freeVideoPopup = UIManager.Instance.ShowPopup(UIPopupNameType.FreeVideoSupplement).GetComponent<UIFreeVideoPopup>();

		freeVideoPopup.m_onButtonFreeClickEvent += () =>
		{
			UIManager.Instance.HidePopup(UIPopupNameType.FreeVideoSupplement); // don't animate out
		

			AdvertisementManager.Instance.PlayVideo(()=>{

			});
			
			m_usedHasReplenishment = true;
			ok = true;
		};

		// Coin button: looks up the in-game price of the ReliveCoin item and spends that many
		// coins. If no sale item is found, it logs an error and no continue is granted.
		freeVideoPopup.m_onButtonCoinClickEvent += () =>
		{
			UIManager.Instance.HidePopup(UIPopupNameType.FreeVideoSupplement); // don't animate out

			// consume gold, add bubble
			SaleItemInfo.Item item = ResourceManager.Instance.m_saleItemInfo.GetItemByGameItemType(GameItem.Type.ReliveCoin, SaleItemInfo.SaleAt.InGame); 
			if(item != null)
			{
				Player.Instance.m_inventory.ConsumeItem(GameItem.Type.Coin, item.m_coin);

				m_usedHasReplenishment = true;
				ok = true;
			}
			else
			{
				Debug.LogErrorFormat("Can't get game item type info ,type name is {0}", GameItem.Type.ReliveCoin);
				ok = false;
			}
		};

		while(freeVideoPopup.gameObject.activeSelf) yield return null;


		// This runs only after the popup has closed. Both buttons set ok and
		// m_usedHasReplenishment together.
		if(ok)
		{
			while(!m_usedHasReplenishment) yield return null;
		}
	}

    protected override IEnumerator LogicCoroutine()
    {
        // Waits one frame before doing any work.
        yield return null;

		{
			// wait all animate complete
			
			Transform hangRootTr = playScene.m_gameEnv.m_hangRootTr;
			// Waits until every child under the hang root and then the particle root has been
			// removed, so the loss is handled only after bubbles and effects finish.
			while(hangRootTr.childCount>0)
			{
				yield return null;
			}
			
			Transform particleRootTr = playScene.m_gameEnv.m_particleRootTr;
			while(particleRootTr.childCount>0)
			{
				yield return null;
			}
		}

		// start check ad

		AdvertisementManager advManager = AdvertisementManager.Instance;
		Player player = Player.Instance;

		bool isFromMenu = IsFromMenu();
		Debug.Log("isFromMenu = " + isFromMenu);

		// count the continue play video count
		
		m_usedHasReplenishment = false;
		
		// Records the loss with its play time in milliseconds and saves it. For example, a start
		// time of 10.0 and a current time of 22.5 give (int)(12.5 * 1000) = 12500.
		PlaySceneSettings playSceneSettings = ObjectExtension.FindObjectOfTypeInCache<PlaySceneSettings>(this);
		CombatHistory ch = player.m_combatHistory;
		ch.AddCombatInfo(playSceneSettings.m_levelName, CombatHistory.ResultType.Lose, (int)((Time.time - playScene.m_gameMode.m_startTime) * 1000));
		ch.WriteToFile();
		
		// The combat history is queried after the loss above is added, so this loss counts toward
		// the run of two Lose results.
		bool has2Lose = player.m_combatHistory.HasContinueResult(CombatHistory.ResultType.Lose,2, CombatHistory.ResultType.Surrent);

		int maxCount = player.GetPlayFreeVideoMaxCountByRate();
		bool isRated = (player.GetUserRatedLevel() != 0);

		int playVideoCount = player.GetContinuePlayVideoCount();
	 
		// m_userReplenishmentCount is incremented after any offer, whether or not it is accepted.
		// This limits the offer to once per game context.
		if(m_gameLevel.m_gameContext.m_userReplenishmentCount == 0 		// just only 1 replenishment in a level
			&& has2Lose
			&& !isFromMenu)
		{
			// if over count then reset video count

			bool isOverCount = (playVideoCount >= maxCount);
			// Example: with maxCount 3 and playVideoCount 3, the count is reset to 0. An unrated
			// player then gets the rate dialog. A rated player gets the video dialog, and the
			// count becomes 1.
			if(isOverCount)
			{
				player.SetPlayVideoCount(0);
			}

			if(isOverCount && !isRated)	// over video count and not rated
			{
				yield return StartCoroutine(ShowRateSupplementDialog());
			}
			else
			{
				yield return StartCoroutine(ShowFreeVideoSupplementDialog());
				player.IncreasePlayVideoCount();
			}

			m_gameLevel.m_gameContext.m_userReplenishmentCount ++;
		}


		// A granted continue drops five regular bubbles and ends the coroutine. The fail
		// analytics, level status and lose popup below are then skipped.
		if(m_usedHasReplenishment)
		{
			playScene.bubbleShooter.OnDropBubble(ReplenishmentReason.Replenishment,BubbleType.Type.RegularBubble, 5);
			yield break;
		}

		

		GameAnalyticsManager analyticsManager = GameAnalyticsManager.Instance;
		analyticsManager.FailLevel(PlaySceneSettings.Instance.m_levelName);
		
		// update level info
		LevelManager levelManager = LevelManager.Instance;

		GamePlayUIManager guiManager = ObjectExtension.FindObjectOfTypeInCache<GamePlayUIManager>(this);
		int stars = guiManager.m_uiProgressBar.GetNumStarReached();
		int score = ObjectExtension.FindObjectOfTypeInCache<BubbleScoreManager>(this).m_score;
		
		// Stars come from the progress bar and score from BubbleScoreManager. Both are read before
		// the popup so the stored status matches the shown result.
		levelManager.UpdateLevelStatus(playSceneSettings.m_levelName, GameResultType.Lost, score, stars);
		
		// change game state to result
		GameState gs = ObjectExtension.FindObjectOfTypeInCache<GameState>(this);
		gs.ChangeResultType(GameResultType.Lost);
		
		AudioManager audioManager = AudioManager.Instance;
		audioManager.StopMusic();	// stop music


		bool noAd = false;
		bool forcedNoAd = noAd;
		bool isOverTimes = false;
		bool isSimpleDialog = false;
		if(noAd == false)
		{
			bool has3Lose = player.m_combatHistory.HasContinueResult(CombatHistory.ResultType.Lose,3, CombatHistory.ResultType.Surrent);
			Debug.Log("has3Lose = " + has3Lose);

			// Logs the stored and current play counts, shows the first fail ad, then saves the
			// current play count as LastShowAdPlayCount.
			int lastPlayCount = GameDataManager.Instance.GetInt(GameDataManager.Keys.LastShowAdPlayCount);
			int curPlayCount = player.GetPlayCount();
			Debug.LogFormat("last count={0}, cur count={1}", lastPlayCount, curPlayCount);
			

			Debug.Log("Show Ad");
			advManager.ShowGameAd(0, AdvertisementManager.NgsType.FAIL);


			GameDataManager.Instance.SetInt(GameDataManager.Keys.LastShowAdPlayCount, curPlayCount);
		}

		_quitLevel = false;
		_retryLevel = false;

		// When true, isSimpleDialog is passed to the lose popup and stops the banner from being
		// shown later.
		if(forcedNoAd == false) isSimpleDialog = advManager.NeedShowNativeAd(isOverTimes);
		
		bool isDoubleReward = playSceneSettings.HasPreGameBooster(GameItem.Type.DoubleCoins);
		int rewardCoins = DoubleCoinHelper.GetFailRewardCoins(score, isDoubleReward);
       

		// wait animation complete
		{
			MainCharacter character = ObjectExtension.FindObjectOfTypeInCache<MainCharacter>(this);

			if(character != null)
			{
				character.PlayFailAnim();
			}

			// The 1.1 second wait runs even when no MainCharacter is found.
			yield return new WaitForSeconds(1.1f); 
		}

		// show lose dialog
		UILosePopup losePopup = UIManager.Instance.ShowPopup(UIPopupNameType.Lose).GetComponent<UILosePopup>();

		// Retry is the only path that sets _retryLevel. Closing the popup any other way falls
		// through to loading the level scene.
		losePopup.m_onButtonRetryClickEvent += () =>
		{
			UIManager.Instance.HidePopup(UIPopupNameType.Lose);
			Player.Instance.ConsumeUnusedGameItems();
			_retryLevel = true;
		};


		losePopup.UpdateWith(isSimpleDialog, playSceneSettings.m_levelName, rewardCoins);

		if(!noAd)
		{
			yield return new WaitForSeconds(0.5f);
			// Shows the second fail ad half a second after the popup opens.
			advManager.ShowGameAd(1, AdvertisementManager.NgsType.FAIL);

			if(isSimpleDialog == false)
			{
				advManager.ShowBanner();
			}
		}
	
		while(losePopup.gameObject.activeSelf)
		{
			yield return null;
		}
	
		if(_retryLevel )
		{
			// A retry needs unlimited-health mode or at least one life. Without either, the flow
			// drops to the level scene.
			if(player.m_playerUnlimitedLife.IsUnlimitedHealthMode || player.GetHealthCount() > 0)
		    {
				UIStartGamePopup popup = UIManager.Instance.ShowPopup(UIPopupNameType.StartGame).GetComponent<UIStartGamePopup>();
				popup.Init(playSceneSettings.m_levelName);
				
				while(popup.gameObject.activeSelf)
				{
					yield return null;
				}
				
				// Play copies the chosen boosters into the scene settings before RestartGame. One
				// life is consumed only when not in unlimited mode. Closing the start popup
				// without Play falls through to the level scene.
				if(popup.m_isPlayButtonClick)
				{
					popup.CollectPreGameBooster();
					playSceneSettings.m_preGameBoosterList = popup.m_gamePlaySettings.m_preGameBooster;
				
					if(!player.m_playerUnlimitedLife.IsUnlimitedHealthMode)
					{
						player.ConsumeHealth(1);
					}
	
					playScene.m_gameMode.RestartGame();
					
					AudioManager.Instance.PlayMusic(MusicType.GamePlay);
					
					yield break;
				}
			}
		}

		// show loading
		LoadingUIManager.Instance.ShowLoading(0.25f, false);
		// Gives the loading screen 0.2 seconds to appear, then waits for effects to clear before
		// tearing down.
		yield return new WaitForSeconds(0.2f);

		Transform effectRootTr = playScene.m_gameEnv.m_effectRootTr;

		// wait all animate complete
		while(effectRootTr.childCount>0)
		{
			yield return null;
		}

		// The exit event is published before bubbles are destroyed and before the scene change is
		// requested.
		playScene.Publish<OnGameExitEvent>(new OnGameExitEvent(), false);

		playScene.m_gameLevel.DestroyAllBubbles();

		// Carries the Lost result, the level and the from-menu flag to the level scene.
		LevelSceneSettings settings = new LevelSceneSettings();
		settings.m_isFromGamePlay = true;
		settings.m_resultType = GameResultType.Lost;
		settings.m_levelName = playSceneSettings.m_levelName;
		settings.m_isQuitFromMenu = isFromMenu;

		ObjectExtension.FindObjectOfTypeInCache<SceneManager>(this).LoadScene(SceneInfo.Type.Level, settings, 0.0f);
	}
}

}
