/*
 * Keeps a multicast hit callback together with the most recent raycast hit and cube part. RaiseHit
 * stores both values before it invokes the subscribers, so a handler can read them through
 * GetLastHit and GetLastHitPart. Adding and removing handlers use a compare-exchange retry loop,
 * so two threads changing subscriptions at once do not overwrite each other's change.
 */
using System;
using UnityEngine;

sealed class BombWeaponHitEvent
{
    /// <summary>
    /// Starts as an empty delegate so RaiseHit can invoke it without a null check. The empty
    /// delegate is private, so callers cannot remove it.
    /// </summary>
    private Action m_Subscribers = () => { };

    public void AddHitHandler(Action action)
    {
        Action preInit;
        Action current = m_Subscribers;
        do
        {
            preInit = current;
            Action combined = preInit + action;
            // CompareExchange writes combined only if the field still holds preInit, and it
            // returns the value it found. If another thread changed the field in between, the loop
            // rebuilds the combination from the newer list.
            current = System.Threading.Interlocked.CompareExchange(ref m_Subscribers, combined, preInit);
        }
        while (current != preInit);
    }

    public void RemoveHitHandler(Action action)
    {
        Action preInit;
        Action current = m_Subscribers;
        do
        {
            preInit = current;
            Action combined = preInit - action;
            current = System.Threading.Interlocked.CompareExchange(ref m_Subscribers, combined, preInit);
        }
        while (current != preInit);
    }
    #region Private
    private RaycastHit m_HitInfo;

    internal RaycastHit GetLastHit()
    {
        return m_HitInfo;
    }

    void SetHit(RaycastHit value)
    {
        m_HitInfo = value;
    }

    private CubeEntity m_Target;

    internal CubeEntity GetLastHitPart()
    {
        return m_Target;
    }

    void SetLastHitPart(CubeEntity value)
    {
        m_Target = value;
    }
    #endregion

    #region Methods
    internal void RaiseHit(RaycastHit hit, CubeEntity part)
    {
        // Both values are stored before the invocation because subscribers take no arguments and
        // read the hit through the getters.
        SetHit(hit);
        SetLastHitPart(part);
        m_Subscribers();
    }
    #endregion
}
