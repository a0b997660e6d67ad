// The host's part: the boot scene and the player. No game logic.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SolneDex.Bubble.Data;
using SolneDex.Bubble.Play;
using SolneDex.Bubble.Play.Logic;
using SolneDex.Scene;
using SolneDex.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds play settings for the level and starts loading the Play scene. The load coroutine first
/// yields WaitForSeconds, so the scene objects are built only on later engine steps and not before
/// this returns.
/// </summary>
public static class Host
{
    public static SceneManager Load(int level, string boosters)
    {
        GamePlaySettings settings = new GamePlaySettings { m_levelName = level };
        // Each comma-separated name must match a GameItem.Type member exactly, or Enum.Parse
        // throws. Empty entries are dropped, so "" gives no boosters. Each name is looked up among
        // the PreGame sale items.
        foreach (string name in boosters.Split(',', StringSplitOptions.RemoveEmptyEntries))
            settings.m_preGameBooster.Add(ResourceManager.Instance.m_saleItemInfo.GetItemByGameItemType(Enum.Parse<GameItem.Type>(name), SaleItemInfo.SaleAt.PreGame));
        // The manager sits on its own root object, which LoadSceneCoroutine skips when it destroys
        // the other roots, so it survives the scene change.
        SceneManager sceneManager = new GameObject("SceneManager").AddComponent<SceneManager>();
        sceneManager.LoadScene(SceneInfo.Type.Play, settings, 0);
        return sceneManager;
    }

    // clicks a popup up for 1 s (Close when no clicks are left) until the Level scene or 5 s of no change
    public static List<UIPopupNameType> Play(SceneManager sceneManager, string clicks, Action atStart)
    {
        // Button names to press, in order; the name X calls the popup's OnButtonXClick.
        Queue<string> buttons = new Queue<string>(clicks.Split(',', StringSplitOptions.RemoveEmptyEntries));
        List<UIPopup> shown = new List<UIPopup>();
        UIPopup popup = null;
        // popupTime is when the current top popup was first seen; changeTime is when the transform
        // count last changed, which drives the 5 s idle stop.
        float popupTime = 0, changeTime = Time.time;
        int objects = 0;
        // The lambda is checked before each step and ends the loop by returning true; with
        // int.MaxValue frames, only the lambda ends it.
        Engine.Run(() =>
        {
            UIPopup newest = Object.FindObjectsOfType<UIPopup>().LastOrDefault();
            // A different or vanished popup restarts the 1 s wait. A popup seen again after
            // another one is recorded only once.
            if (newest != popup)
            {
                (popup, popupTime) = (newest, Time.time);
                if (newest != null && !shown.Contains(newest)) shown.Add(newest);
            }
            else if (popup != null && Time.time - popupTime >= 1)
            {
                // With clicks "Free,Retry", the first popup waiting 1 s gets OnButtonFreeClick,
                // the next gets OnButtonRetryClick, and later ones get OnButtonCloseClick. A popup
                // type without that method makes Invoke throw on a null MethodInfo.
                popup.GetType().GetMethod("OnButton" + (buttons.Count > 0 ? buttons.Dequeue() : "Close") + "Click").Invoke(popup, null);
                // Clearing it means a popup still showing after the click counts as new on the
                // next frame and waits another second.
                popup = null;
            }
            // atStart runs once, on the first frame a GameEnv has collision on; nulling it stops a
            // second call.
            if (atStart != null && Object.FindObjectOfType<GameEnv>()?.EnableCollision == true)
            {
                atStart();
                atStart = null;
            }
            // Any object created or destroyed changes the count and resets the idle timer.
            int now = Object.FindObjectsOfType<Transform>().Length;
            if (now != objects) (objects, changeTime) = (now, Time.time);
            return sceneManager.m_sceneType == SceneInfo.Type.Level || Time.time - changeTime >= 5;
        }, int.MaxValue);
        // Types of the popups seen, in order of first appearance.
        return shown.ConvertAll(p => p.m_type);
    }

    public static void Finish(string end, int score)
    {
        Object.FindObjectOfType<BubbleScoreManager>().m_score = score;
        LogicManager logicManager = GameMode.Instance.m_logicManager;
        if (end == "win") logicManager.StartLogic<GameLogicWin>();
        else logicManager.StartLogic<GameLogicLose>(end == "quit" ? new Hashtable { { "from", "menu" } } : null);
    }
}
