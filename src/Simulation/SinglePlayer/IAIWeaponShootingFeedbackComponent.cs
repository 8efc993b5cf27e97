/*
 * Exposes a dispatcher, typed with AIWeaponShootingFeedbackComponent and an int, for an AI shot
 * about to fire.
 */
using Svelto.ECS.Legacy;

namespace Simulation.SinglePlayer
{
    public interface IAIWeaponShootingFeedbackComponent
    {
        Dispatcher<AIWeaponShootingFeedbackComponent, int> shotIsGoingToBeFired { get; }
    }
}
