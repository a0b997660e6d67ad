/*
 * Holds the played games as text lines "level result ms". They are loaded from a file in the
 * persistent data folder when the object is constructed and written back only by WriteToFile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace SolneDex.Bubble.Data
{
public class CombatHistory
{
    public enum ResultType { Victory, Lose, Surrent }

    // one game a line: level, result, milliseconds played
    public List<string> m_games = new List<string>();

    static string FilePath => Path.Combine(Application.persistentDataPath, "combat_history.txt");

    public CombatHistory()
    {
        if (File.Exists(FilePath)) m_games.AddRange(File.ReadAllLines(FilePath));
    }

    /// <summary>
    /// HasContinueResult reads field 1 of each line with Enum.Parse, so this format must hold.
    /// </summary>
    public void AddCombatInfo(int level, ResultType type, int ms) { m_games.Add(level + " " + type + " " + ms); }

    public void WriteToFile()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(FilePath, m_games);
    }

    /// <summary>
    /// Takes results newest first, drops skipType, and checks that the latest count of them are all
    /// type. History Lose, Surrent, Lose with (Lose, 2, Surrent) gives true; fewer than count
    /// matching games gives false.
    /// </summary>
    public bool HasContinueResult(ResultType type, int count, ResultType skipType)
    {
        List<ResultType> last = m_games.Select(g => Enum.Parse<ResultType>(g.Split(' ')[1]))
            .Where(r => r != skipType).Reverse().Take(count).ToList();
        return last.Count == count && last.All(r => r == type);
    }
}
}
