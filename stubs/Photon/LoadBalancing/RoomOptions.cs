// Stand-in for ExitGames.Client.Photon.LoadBalancing's RoomOptions: the settings of a room to create.
namespace ExitGames.Client.Photon.LoadBalancing
{
    public class RoomOptions
    {
    }
}
