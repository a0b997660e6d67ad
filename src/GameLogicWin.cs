/*
 * Runs the level-won sequence as a coroutine. OnStart blocks shooting with the Win reason. It lets
 * in-flight shots land, drops every bubble left on the board with a lightning effect, and fires
 * any remaining queued bubbles through the fountain. Once hanging bubbles and particles clear, it
 * records the victory and a progress marker, shows ads, awards coins, updates the level status and
 * restores one life. It then waits for the win popup to close before loading the level scene. The
 * popup's close callback sets _nextLevel, which the coroutine polls.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using SolneDex.Bubble.Data;
using SolneDex.Bubble.Audio;
using SolneDex.Bubble.GameUI;
using SolneDex.Bubble.Play.Event;
using SolneDex.Bubble.Achievement;
using SolneDex.Bubble.Level;
using SolneDex.Scene;
using SolneDex.Advertisement;
using SolneDex.Analytics;
using SolneDex.UI;

namespace SolneDex.Bubble.Play.Logic
{

public class GameLogicWin : BaseGameLogic
{
    private GamePlayScene m_playScene;

    /// <summary>
    /// Set by the win popup's close callback. Setting it twice has the same effect as once.
    /// </summary>
    bool _nextLevel;

    protected override void Start()
    {
        base.Start();
        m_playScene = GamePlayScene.Instance;
    }

    /// <summary>
    /// Returns early on an empty board, so no lightning is spawned then. The nodes are first copied
    /// into a pooled list, and OnBubbleHang is called only after the walk over the linked list
    /// ends. Bubbles already dropping are skipped.
    /// </summary>
    private void DropAllBubble()
    {
        LinkedList<BubbleEntity> list = m_playScene.m_gameLevel.m_bubbleLists;
        if(list.Count == 0)
            return;

        List<BubbleEntity> dropList = ListPool<BubbleEntity>.Get();

        LightningVisualEffect effect = m_playScene.m_prefabFactory.CreateEntity<LightningVisualEffect>(PrefabName.VisualEffect_Lightning);
        effect.transform.SetParent(m_playScene.m_gameEnv.m_effectRootTr, false);
        effect.transform.localPosition = Vector3.zero;
        // The lightning starts at x 0 at the roof's world height.
        effect.m_originatorPosition = new Vector3(0, m_playScene.m_gameLevel.RoofBubbleHeightWorld, 0);
        effect.TriggerEffect();

        LinkedListNode<BubbleEntity> node = list.First;
        while(node != null)
        {
            LinkedListNode<BubbleEntity> p = node;
            node = node.Next;

            dropList.Add(p.Value);
        }

        foreach(var bubbleEntity in dropList)
        {
            if(bubbleEntity.m_isDropping)
                continue;

            bubbleEntity.OnBubbleHang();
        }

        ListPool<BubbleEntity>.Release(dropList);
    }

	protected override void OnStart()
	{
		base.OnStart();

		// lock shoot
		ShootLogic.BlockReasonType type = ShootLogic.BlockReasonType.Win;

		ShootLogic sl = ObjectExtension.FindObjectOfTypeInCache<GameMode>(this).m_logicManager.m_shootLogic;
		sl.Block(type);
	}

    protected override IEnumerator LogicCoroutine()
    {
        // if there is bubble remaining shooting bubble than wait until finished
        yield return null;
        {
            GameMode gameMode = ObjectExtension.FindObjectOfTypeInCache<GameMode>(this);
            GameEnv gameEnv = ObjectExtension.FindObjectOfTypeInCache<GameEnv>(this);

            // Finishes every shot in flight, then waits until the shooting list is empty so no
            // shot lands after the board is cleared.
            gameMode.FinishAllShootingBubble();

            while(m_playScene.m_gameLevel.m_gameContext.m_shootingBubbleList.Count > 0)
            {
                yield return null;
            }
            
            DropAllBubble();
            
            // The "as" cast yields null for any collector that is not a BucketCollectorManager, so
            // only bucket collectors get the score indicator.
            BucketCollectorManager bucketCollector = ObjectExtension.FindObjectOfTypeInCache<BaseBubbleCollectorManager>(this) as BucketCollectorManager;
            if(bucketCollector != null)
            {
                bucketCollector.ShowScoreIndicator(5);
            }
            
            yield return new WaitForSeconds(0.5f);

            Transform effectRootTr = gameEnv.m_effectRootTr;

            // wait all animate complete
            while(effectRootTr.childCount>0)
            {
                yield return null;
            }
        }

        // With bubbles still queued, it resets ammo probability from used colours and starts the
        // fountain. One frame passes before IsRunning is polled.
        if(m_playScene.bubbleShooter.GetBubbleQueueCount() > 0)
        {
            // destroy all remaining bubble
            yield return new WaitForSeconds(0.5f);
            
            BubbleShooterManager bubbleAmmoManager = BubbleShooterManager.Instance;
            bubbleAmmoManager.ResetAmmoProbabilityFromUsedColor();

            BubbleFountain bubbleFountain = m_playScene.bubbleFountain;
            bubbleFountain.StartFountain();
            yield return null;
            while(bubbleFountain.IsRunning)
            {
                yield return null;
            }
        }

        // wait all finished
        {
            GameEnv gameEnv = ObjectExtension.FindObjectOfTypeInCache<GameEnv>(this);

            // Waits for hanging bubbles, then particles, to clear before recording the result.
            Transform hangRootTr = gameEnv.m_hangRootTr;
            while(hangRootTr.childCount>0)
            {
                yield return null;
            }

            Transform particleRootTr = m_playScene.m_gameEnv.m_particleRootTr;

            while(particleRootTr.childCount>0)
            {
                yield return null;
            }
        }

		LevelManager levelManager = LevelManager.Instance;
		
		PlaySceneSettings playSceneSettings = ObjectExtension.FindObjectOfTypeInCache<PlaySceneSettings>(this);

		Player player = Player.Instance;
		CombatHistory ch = player.m_combatHistory;

		// set shooted level!
		{
			// m_lastUnlockLevelName is read before UpdateLevelStatus runs below. The marker is
			// stored only when the played level is at or past that value and play came from the
			// level scene. Example: with the last unlock at 12 and level 12 played from the level
			// scene, 12 is stored. Replaying level 5 stores nothing.
			int curLevel = levelManager.m_lastUnlockLevelName; // it is current playing new level
			
			// level 保存
			if(playSceneSettings.m_levelName >= levelManager.m_lastUnlockLevelName)
			{
				if(playSceneSettings.m_isFromLevelScene)
				{
					PlayerPrefs.SetInt("PlayWinLevelName", curLevel);
				}
			}

			AdvertisementManager adv = Singleton<AdvertisementManager>.Instance;
			adv.SendSpecialLevelEvent(curLevel);

			// Records the victory with its play time in milliseconds, in the same way as the loss
			// path, and saves the history.
			ch.AddCombatInfo(playSceneSettings.m_levelName, CombatHistory.ResultType.Victory, (int)((Time.time - m_playScene.m_gameMode.m_startTime) * 1000));
			ch.WriteToFile();
		}
        
        // check need rate
		bool needShowRatePopup = player.IsNeedShowRatePopupLevel(playSceneSettings.m_levelName);

		bool noAd = false;
		bool forcedNoAd = noAd;
		bool isOverTimes = false;
		bool isSimpleDialog = false;
		AdvertisementManager advManager = AdvertisementManager.Instance;
		if(noAd == false)
		{
			bool has3Win = player.m_combatHistory.HasContinueResult(CombatHistory.ResultType.Victory,3, CombatHistory.ResultType.Surrent);
			Debug.Log("has3Win = " + has3Win);
			
			int lastPlayCount = GameDataManager.Instance.GetInt(GameDataManager.Keys.LastShowAdPlayCount);
			int curPlayCount = player.GetPlayCount();
			Debug.LogFormat("last count={0}, cur count={1}", lastPlayCount, curPlayCount);
			
			Debug.Log("Show Ad");
			advManager.ShowGameAd(0, AdvertisementManager.NgsType.SUCCESS);
			
			GameDataManager.Instance.SetInt(GameDataManager.Keys.LastShowAdPlayCount, curPlayCount);
		}

		// When true, isSimpleDialog goes to the win popup and stops the banner from being shown
		// later.
		if(forcedNoAd == false) isSimpleDialog = advManager.NeedShowNativeAd(isOverTimes);

		// get prefs
		bool isDoubleReward = playSceneSettings.HasPreGameBooster(GameItem.Type.DoubleCoins);
		int stars = m_playScene.m_guiManager.m_uiProgressBar.GetNumStarReached();

		Inventory inventory = player.m_inventory;
		
		int score = ObjectExtension.FindObjectOfTypeInCache<BubbleScoreManager>(this).m_score;
		// The reward uses the level, score, stars and DoubleCoins booster. Coins are added, and
		// the bonus is reported to analytics, only when the amount is positive.
		int rewardCoins = DoubleCoinHelper.GetWinRewardCoins(playSceneSettings.m_levelName, score, stars, isDoubleReward); 
        
		levelManager.UpdateLevelStatus(playSceneSettings.m_levelName, GameResultType.Win, score, stars);
		
		if(rewardCoins > 0)
		{
			inventory.AddItem(GameItem.Type.Coin, rewardCoins);
		
			// analytics
			GameAnalyticsManager analyticsManager = GameAnalyticsManager.Instance;
			analyticsManager.ExtraBonus(GameItem.Type.Coin.ToString(), rewardCoins, 1, 5);
		}

		_nextLevel = false;

		// notice: this callback may be received more than once!
		UIWinPopup winPopup = UIManager.Instance.ShowPopup(UIPopupNameType.Win).GetComponent<UIWinPopup>();
		
		// Any close result moves on to the next step.
		winPopup.m_onClosedWithResultEvent += () => { _nextLevel = true; };
		
		// The rate popup's Free button records the level as rated, turns ads off for the next
		// resume and opens the rating prompt.
		winPopup.m_onAllAnimCompleted += () => {
			
			if(needShowRatePopup)
			{
				UIRatePopup ratePopup = UIManager.Instance.ShowPopup(UIPopupNameType.HaveFun).GetComponent<UIRatePopup>();
				
				ratePopup.m_onButtonFreeClickEvent += () => {
					
					UIManager.Instance.HidePopup(UIPopupNameType.HaveFun);
					
					// set video supplement as rate
					player.RecordUserRatedLevel(playSceneSettings.m_levelName);	// must be called on play ui loaded
					
					// set ad free
					advManager.SetResumeAdOffNextTime();
					
					HtRating.ShowRating();
					
				};
			}
		};
		
		winPopup.UpdateWith(isSimpleDialog, playSceneSettings.m_levelName, rewardCoins);
		
		// show native ad?
		if(!noAd)
		{
			yield return new WaitForSeconds(0.5f);
			advManager.ShowGameAd(1, AdvertisementManager.NgsType.SUCCESS);

			if(isSimpleDialog == false)
			{
				advManager.ShowBanner();
			}
		}
		
		AudioManager audioManager = AudioManager.Instance;
		audioManager.StopMusic();	// stop music

		// Winning gives back one life.
		player.RestoreHealth(1);

		while(!_nextLevel)
		{
			yield return null;
		}

		// show loading
		LoadingUIManager.Instance.ShowLoading(0.25f, false);
		
		// Gives the loading screen half a second before the exit event, bubble teardown, pass
		// analytics and the scene load, in that order.
		yield return new WaitForSeconds(0.5f);
		
		m_playScene.Publish<OnGameExitEvent>(new OnGameExitEvent(), false);
		
		m_playScene.m_gameLevel.DestroyAllBubbles();

		GameAnalyticsManager.Instance.PassLevel(playSceneSettings.m_levelName);

		// finished post-processing!
		
		LevelSceneSettings settings = new LevelSceneSettings();
		// Unlike the loss path, no from-menu flag is set here.
		settings.m_isFromGamePlay = true;
		settings.m_resultType = GameResultType.Win;
		settings.m_levelName = playSceneSettings.m_levelName;

		CachedMonoBehavior<SceneManager>.Instance.LoadScene(SceneInfo.Type.Level, settings, 0.0f);
    }
}

}
