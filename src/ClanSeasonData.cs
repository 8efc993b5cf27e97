/*
 * Supplies a clan's season data to observers as labels and an avatar texture. WaitForService sends
 * a request keyed by the current username. The answer triggers an avatar load and updates the
 * fields, then the completion callback runs and observers are notified. A clan avatar event from
 * the avatar hub fills in the texture later, but only when it matches the stored clan name.
 * Dispose must be called to unsubscribe from that hub.
 */
using Svelto.DataStructures;
using Svelto.Observer;
using Svelto.ServiceLayer;
using System;
using System.Collections;
using UnityEngine;

internal sealed class ClanSeasonData : ObservableDataSource, IDisposable
{
    private ImageLoader imageLoader;
    private AvatarObserverHub avatarHub;
    private Texture2D clanAvatar;
    private int seasonNumber;
    private ServiceContext serviceContext;
    /// <summary>
    /// The three experience strings start as the same placeholder and keep it until a non-private
    /// answer arrives.
    /// </summary>
    private string averageExperience = StringLookup.Lookup(1458706892);
    private string clanName = string.Empty;
    private string personalExperience = StringLookup.Lookup(1458706892);
    /// <summary>
    /// The reward stays at -1 until data arrives, which keeps GetCount at zero.
    /// </summary>
    private int seasonReward = -1;
    private string totalExperience = StringLookup.Lookup(1458706892);

    public ClanSeasonData(ServiceContext a, ImageLoader b, AvatarObserverHub c)
    {
        this.serviceContext = a;
        this.imageLoader = b;
        this.avatarHub = c;
        // The handler stays subscribed until Dispose removes it.
        c.AddAction(new ObserverAction<AvatarLoadedEvent>(this.OnAvatarLoaded));
    }

    private void OnAvatarLoaded(ref AvatarLoadedEvent a)
    {
        // Events for other names, or for non-clan avatars, are ignored.
        if (!(this.clanName == a.avatarName) || a.avatarType != ClanAction.Clan)
            return;
        this.clanAvatar = a.texture;
        // Only the changed item is signalled, not the whole source.
        this.RaiseItemChanged(2, 0);
    }

    public void Dispose()
    {
        this.avatarHub.RemoveAction(new ObserverAction<AvatarLoadedEvent>(this.OnAvatarLoaded));
    }

    public override int GetCount(int a)
    {
        // Reports one item in set 0 only once a positive reward has been applied; a reward of zero
        // or below, or no data yet, gives zero.
        if (a == 0 && this.seasonReward > 0)
            return 1;
        return 0;
    }

    public override T GetData<T>(int a, int b)
    {
        // The data index is read as a field identifier. Strings are built for label fields and a
        // texture only for the avatar; any other type and identifier pair returns default(T).
        Mothership.ClanSeasonDataIdentifier identifier = (Mothership.ClanSeasonDataIdentifier) a;
        if (typeof (T) == typeof (string))
        {
            switch (identifier)
            {
                case Mothership.ClanSeasonDataIdentifier.SeasonLabel:
                    // For example, with a season number of 3 the label is the localized prefix, a
                    // space, then "3".
                    return (T) System.Convert.ChangeType((object) (Localization.Get(StringLookup.Lookup(1458706751), true) + " " + this.seasonNumber), typeof (T));
                case Mothership.ClanSeasonDataIdentifier.RobitsReward:
                    return (T) System.Convert.ChangeType((object) (Localization.Get(StringLookup.Lookup(1458706723), true) + StringLookup.Lookup(1458706707) + this.seasonReward), typeof (T));
                case Mothership.ClanSeasonDataIdentifier.PersonalSeasonExperience:
                    return (T) System.Convert.ChangeType((object) this.personalExperience, typeof (T));
                case Mothership.ClanSeasonDataIdentifier.AverageSeasonExperience:
                    return (T) System.Convert.ChangeType((object) this.averageExperience, typeof (T));
                case Mothership.ClanSeasonDataIdentifier.TotalSeasonExperience:
                    return (T) System.Convert.ChangeType((object) (Localization.Get(StringLookup.Lookup(1458706701), true) + StringLookup.Lookup(1458706707) + this.totalExperience), typeof (T));
                case Mothership.ClanSeasonDataIdentifier.ClanNameLabel:
                    return (T) System.Convert.ChangeType((object) this.clanName, typeof (T));
                default:
                    return default (T);
            }
        }
        // The texture is null until a matching avatar event has arrived.
        if (typeof (T) == typeof (Texture2D) && identifier == Mothership.ClanSeasonDataIdentifier.ClanAvatar)
            return (T) System.Convert.ChangeType((object) this.clanAvatar, typeof (T));
        return default (T);
    }

    public override IEnumerator WaitForService()
    {
        bool isDone = false;
        // Success and failure both end the wait; a failure is only logged, so callers cannot tell
        // the two apart from this coroutine.
        this.WaitForService(() => isDone = true, error =>
        {
            Utility.Console.Log(StringLookup.Lookup(1458706926) + this.GetType().Name);
            isDone = true;
        });
        while (!isDone)
            yield return null;
    }

    public override void WaitForService(Action a, Action<ServiceBehaviour> b)
    {
        ClanDataRequest query = this.serviceContext.Create<ClanDataRequest>();
        query.Inject(new StringKey(Authentication.User.Instance().Username));
        // A successful answer goes to OnClanDataReceived along with the completion callback; b is
        // called directly on failure.
        query.SetAnswer(new ServiceAnswer<CustomGameSettings>((Action<CustomGameSettings>) (response => this.OnClanDataReceived(response, a)), b)).Execute();
    }

    private static int GetSeasonNumber(int a, int b)
    {
        // Worked example: a = 11 and b = 2016 give 0 * 12 + 11 - 10 = 1; a = 3 and b = 2018 give
        // 24 + 3 - 10 = 17.
        return (b - 2016) * 12 + a - 10;
    }

    private void OnClanDataReceived(CustomGameSettings a, Action b)
    {
        // The avatar load starts only when the answer has a positive Key or Slots value, and it is
        // requested under the Label value.
        if (a != null && (a.Key > 0 || a.Slots > 0))
            this.imageLoader.LoadTexture(ClanAction.Clan, a.Label);
        this.ApplySeasonData(a, b);
    }

    private void ApplySeasonData(CustomGameSettings a, Action b)
    {
        // A null or private answer leaves every field unchanged, so placeholders and the -1 reward
        // remain.
        if (a != null && !a.IsPrivate)
        {
            this.seasonReward = a.Key;
            this.seasonNumber = ClanSeasonData.GetSeasonNumber(a.Score, a.Count);
            this.clanName = a.Label;
            this.personalExperience = a.Slots.ToString();
            this.averageExperience = a.Rank.ToString();
            this.totalExperience = a.Tier.ToString();
        }
        // The completion callback runs before observers are notified, and both run whether or not
        // fields were updated.
        b();
        this.RaiseChanged();
    }
}
