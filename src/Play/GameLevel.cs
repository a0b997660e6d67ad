/*
 * Builds the level's bubbles from a text resource on Awake and on each reload, keeping them in a
 * linked list that scroll, ammo and hang code read. Each load also resets the game context and the
 * object root's position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolneDex.Bubble.Play
{
// Levels/<level>.txt: line 1 "<ammo>" or "<ammo> hit", then a row a line: R G B Y P a bubble of that colour, '.' none.
public class GameLevel : MonoBehaviour
{
    /// <summary>
    /// Height of the top row; each later row sits one unit lower.
    /// </summary>
    public float RoofBubbleHeightWorld => 8;
    public LinkedList<BubbleEntity> m_bubbleLists = new LinkedList<BubbleEntity>();
    public GameContext m_gameContext;
    public int m_ammo;
    public bool m_isHitLevel;

    void Awake() { Load(); }

    public void Load()
    {
        // Clearing the old bubbles, context and root offset first lets RestartGame reload into a
        // fresh state.
        DestroyAllBubbles();
        m_gameContext = new GameContext();
        Transform root = GamePlayScene.Instance.m_gameEnv.m_objectRootTr;
        root.localPosition = Vector3.zero;

        int level = PlaySceneSettings.Instance.m_levelName;
        TextAsset asset = Resources.Load<TextAsset>("Levels/" + level);
        // A missing file leaves no bubbles and keeps the earlier ammo and hit values.
        if (asset == null)
        {
            Debug.LogErrorFormat("level {0} not found", level);
            return;
        }
        // Dropping carriage returns lets Windows line ends parse. A trailing newline makes an
        // empty last row, which adds nothing.
        string[] lines = asset.text.Replace("\r", "").Split('\n');
        string[] head = lines[0].Split(' ');
        m_ammo = int.Parse(head[0]);
        m_isHitLevel = head.Length > 1 && head[1] == "hit";

        for (int r = 1; r < lines.Length; ++r)
        {
            for (int c = 0; c < lines[r].Length; ++c)
            {
                // Every character other than '.' becomes a bubble with that character as its
                // colour.
                if (lines[r][c] == '.') continue;
                BubbleEntity bubble = new GameObject("Bubble").AddComponent<BubbleEntity>();
                bubble.m_color = lines[r][c];
                bubble.transform.SetParent(root, false);
                bubble.transform.localPosition = new Vector3(c, RoofBubbleHeightWorld - (r - 1), 0);
                m_bubbleLists.AddLast(bubble);
            }
        }
    }

    public void DestroyAllBubbles()
    {
        // Destroy only removes the objects; the list is cleared as well so no stale entries
        // remain.
        foreach (BubbleEntity bubble in m_bubbleLists) Destroy(bubble.gameObject);
        m_bubbleLists.Clear();
    }
}
}
