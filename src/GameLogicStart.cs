/*
 * Runs the opening sequence of a level. It dims the screen, warms list pools and sets up the
 * booster bars. Collision is turned off while the level scrolls into place. It then shows the
 * first-time task hint and any tutorial, reveals the shooter and plays award effects for pre-game
 * award boosters. It applies the aiming-line booster, turns collision back on and spawns two
 * gadgets, plus a dragon in HitGameMode. ShowToturialCoroutine signals LogicCoroutine through
 * m_toturialShowCompleted, and m_alphaPlane holds the dim plane that is hidden at the end.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using SolneDex.Bubble.Data;
using SolneDex.Bubble.Audio;
using SolneDex.Bubble.DB;
using SolneDex.UI;

namespace SolneDex.Bubble.Play.Logic
{

public class GameLogicStart : BaseGameLogic
{
    private GamePlayScene m_playScene;
    private GameMode m_gameMode;
    private AlphaPlane m_alphaPlane;

    protected override void OnStart()
    {
        base.OnStart();

        m_playScene = GamePlayScene.Instance;
        m_gameMode = GameMode.Instance;
    }

    /// <summary>
    /// Creates an award effect under the effect root. It flies count bubbles from local (0, 4, 0)
    /// to the shooter's first slot, and the coroutine waits until OnCompleteEvent fires.
    /// </summary>
    IEnumerator AwardCorountine(int count)
    {
        Award10BubbleVisualEffect effect = GameFactory.Instance.CreateEntity<Award10BubbleVisualEffect>(PrefabName.VisualEffect_Award10);
        effect.transform.SetParent(m_playScene.m_gameEnv.m_effectRootTr, false);
        effect.transform.localPosition = Vector3.zero;

        effect.m_spawnPosition = new Vector3(0, 4, 0);
        effect.m_destinationPosition = m_playScene.bubbleShooter.GetFirstSlotPosition();
        effect.m_awardCount = count;
        bool isFinished = false;
        effect.OnCompleteEvent += () => {isFinished = true;};
        effect.TriggerEffect();
        while(!isFinished)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Reset by LogicCoroutine before the tutorial coroutine starts, set by that coroutine at its
    /// end, and polled until true.
    /// </summary>
    bool m_toturialShowCompleted = false;

    /// <summary>
    /// A level-specific tutorial wins. Otherwise owning the AimingLine booster selects Toturial3. A
    /// tutorial is shown only if the player has not seen that type, and it is marked as seen as
    /// soon as it opens.
    /// </summary>
    IEnumerator ShowToturialCoroutine()
    {
        UIPopupNameType type = UIPopupNameType.Other;

        PlaySceneSettings playSettings = ObjectExtension.FindObjectOfTypeInCache<PlaySceneSettings>(this);
        int levelName = playSettings.m_levelName;

        UIPopupNameType tutorialType = ToturialLevelInfo.Instance.GetToturialPopupTypeByLevel(levelName);

        if(tutorialType != UIPopupNameType.Other)
        {
            type = tutorialType;
        }
        else
        {
            List<SaleItemInfo.Item> list = ObjectExtension.FindObjectOfTypeInCache<PlaySceneSettings>(this).m_preGameBoosterList;

            foreach(var item in list)
            {
                if(item.m_name == GameItem.Type.AimingLine)
                {
                    type = UIPopupNameType.Toturial3;
                    break;
                }
            }
        }

        if(type != UIPopupNameType.Other &&
            Player.Instance.ToturialTypeShowed(type) == false)
        {
            var popup = UIManager.Instance.ShowPopup(type);

            // mark shown
            Player.Instance.MarkToturialTypeShowed(type);

            // wait to hide
            while(popup.gameObject.activeSelf)
            {
                yield return null;
            }
        }

        m_toturialShowCompleted = true;
    }
    
    /// <summary>
    /// Contains no yield before its yield break, so StartCoroutine runs it to the end at once, and
    /// m_alphaPlane is set before LogicCoroutine goes on.
    /// </summary>
    IEnumerator ShowFullScreenDim()
    {
        Transform objectRootTr = ObjectExtension.FindObjectOfTypeInCache<GameEnv>(this).m_objectRootTr;

        AlphaPlane alphaPlane = m_playScene.m_prefabFactory.CreateEntity<AlphaPlane>(PrefabName.AlphaPlane);
        Vector3 worldPos = alphaPlane.transform.position;
        // Reparents while keeping world position, then keeps the world x and y and forces z to 1.
        alphaPlane.transform.SetParent(objectRootTr, true);
        alphaPlane.Init(ObjectExtension.FindObjectOfTypeInCache<GamePlayUIManager>(this).m_gameCamera);
        alphaPlane.transform.position = new Vector3(worldPos.x, worldPos.y, 1f);
        alphaPlane.PlayShowAnim();

        m_alphaPlane = alphaPlane;
        yield break;
    }

    protected override IEnumerator LogicCoroutine()
    {
        StartCoroutine(ShowFullScreenDim());


        BaseBubbleCollectorManager bubbleCollector = ObjectExtension.FindObjectOfTypeInCache<BaseBubbleCollectorManager>(this);

        // The collector's local z is saved, set to -20 for the duration of the scroll, and
        // restored once scrolling stops.
        float bubbleCollectorZ = bubbleCollector.transform.localPosition.z;
     
        GameUtil.SetLocalZ(bubbleCollector.transform, -20);

        CacheList();

        BoosterBarManager boosterBarManager = ObjectExtension.FindObjectOfTypeInCache<BoosterBarManager>(this);
        boosterBarManager.InitALlBoosterBar();
        
        m_playScene.m_gameEnv.EnableCollision = false;
        m_playScene.m_levelScroll.ScrollLevelOnGameStart(1.0f);

        float delta = m_playScene.m_levelScroll.GetCurBottomDelta();
        // A positive bottom delta after starting the scroll hides the collector. It is shown again
        // after the scroll either way.
        if(delta > 0)
        {
            bubbleCollector.Hide(true);
        }

        while(m_playScene.m_levelScroll.m_isScrolling)
        {
            yield return null;
        }

        GameUtil.SetLocalZ(bubbleCollector.transform, bubbleCollectorZ);

        bubbleCollector.Show(false);

        // show task guide UI
        yield return new WaitForSeconds(0.5f);

        PlaySceneSettings playSettings = ObjectExtension.FindObjectOfTypeInCache<PlaySceneSettings>(this);

        bool isFirst = Player.Instance.IsFirstShowTask();
        if(isFirst)
        {
            UIPopup popup = UIManager.Instance.ShowPopup(UIPopupNameType.TaskHint);
            while(popup.gameObject.activeSelf)
            {
                yield return null;
            }
        }

        m_toturialShowCompleted = false;

        StartCoroutine(ShowToturialCoroutine());

        while(!m_toturialShowCompleted)
        {
            yield return null;
        }

        m_playScene.bubbleShooter.ShowShooter();

        // Each pass reads the Award10 count, removes the booster and plays one effect for 10
        // bubbles per count. For example, a count of 2 plays one effect of 20. The loop repeats
        // until HasPreGameBooster is false, and Award8 works the same way with 8 per count.
        while(playSettings.HasPreGameBooster(GameItem.Type.Award10))
        {
            int count = playSettings.GetTypeCount(GameItem.Type.Award10);
            playSettings.RemovePreGameBooster(GameItem.Type.Award10);
            
            yield return StartCoroutine(AwardCorountine(10 * count));
        }

        while(playSettings.HasPreGameBooster(GameItem.Type.Award8))
        {
            int count = playSettings.GetTypeCount(GameItem.Type.Award8);
            playSettings.RemovePreGameBooster(GameItem.Type.Award8);
            
            yield return StartCoroutine(AwardCorountine(8 * count));
        }

        // The aiming-line state is read before the booster is removed. Reversing these two lines
        // would always give a short indicator.
        ObjectExtension.FindObjectOfTypeInCache<ShooterIndicator>(this).m_longerIndicator = playSettings.HasPreGameBooster(GameItem.Type.AimingLine);
        playSettings.RemovePreGameBooster(GameItem.Type.AimingLine);

        // Collision is enabled only after scrolling, popups and award effects are done.
        m_playScene.m_gameEnv.EnableCollision = true;
        m_playScene.envCollider.enableCollision = true;
        
        GameEvent.SpawnGadget(Vector3.zero);
        GameEvent.SpawnGadget(Vector3.zero);

		boosterBarManager.ShowAllBoosterBar();
        
        if(m_gameMode is HitGameMode hitGameMode)
        {
            hitGameMode.m_dragonController.SpawnDragon();
        }

        // Null only if ShowFullScreenDim has not run.
        if(m_alphaPlane != null)
        {
            m_alphaPlane.PlayHideAnim();
        }
    }

    /// <summary>
    /// Gets three BubbleEntity lists, three GridSpaceDef lists and two BubbleHitResult lists from
    /// ListPool, then releases each one. The pools have therefore handed out that many lists before
    /// play starts. A single List&lt;object&gt; holds each batch and is cleared between types.
    /// </summary>
    private void CacheList()
    {
        // cache list
        List<object> list = new List<object>();
        
        for(int i=0;i<3;++i)
        {
            List<BubbleEntity> la = ListPool<BubbleEntity>.Get();
            list.Add(la);
        }
        
        for(int i=0;i<list.Count;++i)
        {
            List<BubbleEntity> la = list[i] as List<BubbleEntity>;
            ListPool<BubbleEntity>.Release(la);
        }
        
        list.Clear();
        
        for(int i=0;i<3;++i)
        {
            List<GridSpaceDef> la = ListPool<GridSpaceDef>.Get();
            list.Add(la);
        }
        
        for(int i=0;i<list.Count;++i)
        {
            List<GridSpaceDef> la = list[i] as List<GridSpaceDef>;
            ListPool<GridSpaceDef>.Release(la);
        }
        
        list.Clear();
        
        for(int i=0;i<2;++i)
        {
            List<BubbleHitResult> la = ListPool<BubbleHitResult>.Get();
            list.Add(la);
        }
        
        for(int i=0;i<list.Count;++i)
        {
            List<BubbleHitResult> la = list[i] as List<BubbleHitResult>;
            ListPool<BubbleHitResult>.Release(la);
        }
        list.Clear();
    }
}

}
