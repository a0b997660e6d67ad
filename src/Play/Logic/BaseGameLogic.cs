/*
 * StartLogic keeps the arguments, calls OnStart, then runs the subclass's LogicCoroutine and calls
 * OnFinish(true) once it ends.
 */
using System.Collections;
using UnityEngine;

namespace SolneDex.Bubble.Play.Logic
{
public abstract class BaseGameLogic : MonoBehaviour
{
    protected Hashtable m_args;
    protected GameLevel m_gameLevel;

    /// <summary>
    /// Unity calls Start later than Awake, so m_gameLevel is still null if StartLogic runs before
    /// this object's first frame.
    /// </summary>
    protected virtual void Start() { m_gameLevel = GamePlayScene.Instance.m_gameLevel; }
    protected virtual void OnStart() { }
    protected virtual void OnFinish(bool isCompleted) { }
    protected abstract IEnumerator LogicCoroutine();

    public void StartLogic(Hashtable args)
    {
        m_args = args;
        OnStart();
        StartCoroutine(RunCoroutine());
    }

    IEnumerator RunCoroutine()
    {
        yield return StartCoroutine(LogicCoroutine());
        OnFinish(true);
    }
}
}
