// Plays one level from the command line: <level> <win|lose|quit> <score> [boosters] [clicks]
using System;
using UnityEngine;
using SolneDex.Bubble.Data;
using SolneDex.Bubble.Level;
using SolneDex.Bubble.Play;
using SolneDex.Scene;
using Object = UnityEngine.Object;

// Arguments are level, end (win, lose or quit), score, then optional comma-separated boosters and
// clicks. A missing optional argument becomes an empty string.
int level = int.Parse(args[0]);
SceneManager sceneManager = Host.Load(level, args.Length > 3 ? args[3] : "");
// The callback fires when collision first turns on, so it reports the start phase and then ends
// the game through Finish.
Host.Play(sceneManager, args.Length > 4 ? args[4] : "", () =>
{
    Console.WriteLine("start phase: shooter queue {0}, longer aiming line {1}, dragon out {2}", GamePlayScene.Instance.bubbleShooter.GetBubbleQueueCount(),
        Object.FindObjectOfType<ShooterIndicator>().m_longerIndicator, (GameMode.Instance as HitGameMode)?.m_dragonController.m_dragon != null);
    Host.Finish(args[1], int.Parse(args[2]));
});
// Printed once Play returns. The queue shows "-" when no BubbleShooter is left, as after the Level
// scene load destroys it.
Console.WriteLine("scene {0}, coins {1}, health {2}, last unlocked {3}, shooter queue {4}, level {5} best score {6} stars {7}",
    sceneManager.m_sceneType, Player.Instance.m_inventory.GetCount(GameItem.Type.Coin), Player.Instance.GetHealthCount(), LevelManager.Instance.m_lastUnlockLevelName,
    Object.FindObjectOfType<BubbleShooter>()?.GetBubbleQueueCount().ToString() ?? "-", level, PlayerPrefs.GetInt("Level" + level + "Score"), PlayerPrefs.GetInt("Level" + level + "Stars"));
