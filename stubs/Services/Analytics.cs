// Stand-ins for the analytics service and the store's rating page: each call is only logged.
using UnityEngine;

namespace SolneDex.Analytics
{
public class GameAnalyticsManager : Singleton<GameAnalyticsManager>
{
    public void ExtraBonus(string item, int count, int a, int b) { Debug.LogFormat("analytics: bonus {0} {1}", item, count); }
    public void PassLevel(int level) { Debug.Log("analytics: pass level " + level); }
    public void FailLevel(int level) { Debug.Log("analytics: fail level " + level); }
}

public class HtRating
{
    public static void ShowRating() { Debug.Log("rating page opened"); }
}
}
