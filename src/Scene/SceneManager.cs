/*
 * Switches to the Level or Play scene after a delay, first destroying every other root object. A
 * Play load builds a scene object from the settings, and a Level load stores and logs its
 * settings.
 */
using System.Collections;
using UnityEngine;
using SolneDex.Bubble.Data;
using SolneDex.Bubble.Level;
using SolneDex.Bubble.Play;

namespace SolneDex.Scene
{
public class SceneInfo
{
    public enum Type { Level, Play }
}

public class SceneManager : CachedMonoBehavior<SceneManager>
{
    public SceneInfo.Type? m_sceneType;
    public LevelSceneSettings m_sceneSettings;

    public void LoadScene(SceneInfo.Type type, object settings, float delay) { StartCoroutine(LoadSceneCoroutine(type, settings, delay)); }

    IEnumerator LoadSceneCoroutine(SceneInfo.Type type, object settings, float delay)
    {
        yield return new WaitForSeconds(delay);

        // Only root objects are destroyed, and their children go with them. The manager's own
        // object is skipped so this coroutine and its state survive.
        foreach (Transform tr in FindObjectsOfType<Transform>()) if (tr.parent == null && tr.gameObject != gameObject) Destroy(tr.gameObject);

        // Null, the state before any load, also counts as coming from the Level scene; only a
        // Play-to-Play reload gives false.
        bool isFromLevelScene = m_sceneType != SceneInfo.Type.Play;
        m_sceneType = type;

        if (type == SceneInfo.Type.Play)
        {
            // The cast throws when the settings object is not the type this scene needs.
            GamePlaySettings gamePlaySettings = (GamePlaySettings)settings;
            GameObject go = new GameObject("GamePlayScene");
            PlaySceneSettings playSceneSettings = go.AddComponent<PlaySceneSettings>();
            playSceneSettings.m_levelName = gamePlaySettings.m_levelName;
            // Both objects share one list, so a change through either one shows in both.
            playSceneSettings.m_preGameBoosterList = gamePlaySettings.m_preGameBooster;
            playSceneSettings.m_isFromLevelScene = isFromLevelScene;
            go.AddComponent<GamePlayScene>();
        }
        else
        {
            m_sceneSettings = (LevelSceneSettings)settings;
            Debug.LogFormat("scene Level: {0}, level {1}, quit from menu {2}", m_sceneSettings.m_resultType, m_sceneSettings.m_levelName, m_sceneSettings.m_isQuitFromMenu);
        }
    }
}
}
