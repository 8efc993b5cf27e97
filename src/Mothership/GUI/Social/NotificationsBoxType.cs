/*
 * Identifies which social notification box is meant, clan or friend.
 */
using Robocraft.GUI;
using Robocraft.Services.ChatWindow;
using Simulation.Hardware;
using UnityEngine;
using Messaging.Chat;
using Localisation;
using Robocraft.GUI.MPStateMachine;
using Simulation.InputHandling;
using Services.Web.Security;
using Robocraft.Services.PopoverSingleton;
namespace Mothership.GUI.Social
{
    /// <summary>
    /// The explicit values fix Clan at 0 and Friend at 1.
    /// </summary>
    public enum NotificationsBoxType
    {
        Clan = 0,
        Friend = 1
    }
}
