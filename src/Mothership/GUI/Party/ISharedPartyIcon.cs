using Robocraft.GUI;
using Simulation.Hardware;
using UnityEngine;
namespace Mothership.GUI.Party
{
    //this interface is meant as a shared point between screens so that we can programmatically
    //deal with the member icons
    public interface ISharedPartyIcon
    {
        int GetPositionIndex();
        bool CanDrag();
        void ShowLeaderStatus(bool show);
        void ChangeIconStatus(PartyIconState state);
        void AssignAvatarTexture(Texture texture);
        /// <summary>
        /// Returns the texture last set through AssignAvatarTexture on this icon.
        /// </summary>
        Texture FetchCurrentAvatarTexture();
        bool SlotIsAvailable();
        bool IsBlockedFromInteraction();
        void Disable();
        void Enable();
        void SetPlayerName(string name);
    }

    /// <summary>
    /// An unset state reads as AddMemberState, the first member.
    /// </summary>
    public enum PartyIconState
    {
        AddMemberState,
        MemberPendingAccept,
        MemberShowAvatar,
        MemberWaitingInQueue,
        MemberInGame
    }
}
