/// <summary>
/// Hears the profile of each robot that the single-player server spawns.
/// </summary>
internal interface ProfileService : IDataReceiver<ProfileData>, IEventSource
{
}
