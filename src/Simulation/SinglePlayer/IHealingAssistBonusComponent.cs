/*
 * Maps an int key to each healer's IHealerData for healing assist bonuses.
 */
using System.Collections.Generic;

namespace Simulation.SinglePlayer
{
    public interface IHealingAssistBonusComponent
    {
        Dictionary<int, IHealerData> healedHealthMap { get; }
    }
}
