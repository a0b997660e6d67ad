/*
 * Holds the game result, which stays null until a win or loss is set.
 */
using UnityEngine;
using SolneDex.Bubble.Data;

namespace SolneDex.Bubble.Play
{
public class GameState : MonoBehaviour
{
    public GameResultType? m_resultType;

    public void ChangeResultType(GameResultType type) { m_resultType = type; }
}
}
