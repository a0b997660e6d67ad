/*
 * Starts a game logic by finding its component on the GameMode object, and tracks why shooting is
 * blocked; shooting stays blocked while any reason remains.
 */
using System.Collections;
using System.Collections.Generic;

namespace SolneDex.Bubble.Play.Logic
{
public class LogicManager
{
    public ShootLogic m_shootLogic = new ShootLogic();

    public void StartLogic<T>(Hashtable args = null) where T : BaseGameLogic { GameMode.Instance.GetComponent<T>().StartLogic(args); }
}

public class ShootLogic
{
    public enum BlockReasonType { Win, Lose }

    HashSet<BlockReasonType> m_blockReasons = new HashSet<BlockReasonType>();

    public bool IsBlocked => m_blockReasons.Count > 0;
    /// <summary>
    /// Reasons form a set, so blocking twice for one reason is undone by a single UnBlock.
    /// </summary>
    public void Block(BlockReasonType reason) { m_blockReasons.Add(reason); }
    public void UnBlock(BlockReasonType reason) { m_blockReasons.Remove(reason); }
}
}
