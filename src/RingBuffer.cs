/*
 * Provides a fixed-capacity circular buffer of entries whose DefaultValue is filtered as a time,
 * plus a bool observer wrapper and a sort record for clan member lists.
 */
using System.Collections.Generic;
using SocialServiceLayer;
using Svelto.Observer.IntraNamespace;
using UnityEngine;

internal sealed class FlagObserver : Observer<bool>
{
    public FlagObserver(BoolObservable action) : base(action)
    {
    }
}

internal sealed class RingBuffer<T> where T : DefaultValueHolder, new()
{
    private List<T> data;
    private int head = -1;
    private int length;
    private int tail;

    public RingBuffer(int size)
    {
        // Pre-filling every slot makes data.Count the capacity from the start.
        data = new List<T>(size);
        for (var i = 0; i < size; i++) data.Add(new T());
    }

    public void Fill(T initData)
    {
        for (var i = 0; i < data.Count; i++) Push(initData);
    }

    /// <summary>
    /// Writes at tail, records that slot as head, then advances tail with wrap; length stops at
    /// capacity. With capacity 3, four pushes write slots 0, 1, 2, 0, leaving head 0, tail 1,
    /// length 3.
    /// </summary>
    public void Push(T entry)
    {
        head = tail;

        data[tail] = entry;

        tail++;
        if (tail >= data.Count)
            tail = 0;

        if (length < data.Count)
            length++;
    }

    /// <summary>
    /// Indexes by raw slot, not by age; an index at or past capacity returns default(T), while a
    /// negative one throws from the list.
    /// </summary>
    public T GetItem(int entry)
    {
        return entry < data.Count ? data[entry] : default(T);
    }

    public int GetCapacity()
    {
        return data.Count;
    }

    public int GetCount()
    {
        return length;
    }

    public int GetLastIndex()
    {
        return head;
    }

    public int GetWriteIndex()
    {
        return tail;
    }

    /// <summary>
    /// Scans every slot, written or not, in slot order and keeps those with DefaultValue in the
    /// half-open range [timeBegin, timeEnd).
    /// </summary>
    public T[] GetItemsInRange(float timeBegin, float timeEnd)
    {
        var entries = new List<T>();
        for (var i = 0; i < data.Count; i++)
        {
            var entry = data[i];

            if (entry.DefaultValue >= timeBegin && entry.DefaultValue < timeEnd) entries.Add(entry);
        }

        return entries.ToArray();
    }
}

/// <summary>
/// Status and XP are read live from Member; highlight and avatar texture are local state set by
/// callers.
/// </summary>
internal sealed class ClanMemberSortingData : IClanMemberListSortingData
{
    private bool highlighted;
    private Texture2D avatarTexture;
    public ClanMemberEntry Member;
    public ClanRole Clan;
    public bool IsFavorite;
    public double SortScore;

    public ClanMemberSortingData(ClanMemberEntry member, ClanRole clan, bool isFavorite, double sortScore)
    {
        Member = member;
        Clan = clan;
        IsFavorite = isFavorite;
        SortScore = sortScore;
    }

    public bool OnlineStatus => Member.OnlineStatus;

    public bool IsInvited => Member.IsInvited;

    public bool IsLeader => Member.IsLeader;

    public bool IsOfficer => Member.IsOfficer;

    public int SeasonXP => Member.SeasonXP;

    public bool GetHighlighted()
    {
        return highlighted;
    }

    public void SetHighlighted(bool value)
    {
        highlighted = value;
    }

    public Texture2D GetAvatarTexture()
    {
        return avatarTexture;
    }

    public void SetAvatarTexture(Texture2D texture)
    {
        avatarTexture = texture;
    }
}
