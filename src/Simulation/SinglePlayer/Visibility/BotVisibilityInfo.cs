namespace Simulation.SinglePlayer.Visibility
{
    /// <summary>
    /// Whether one foe bot is currently in an AI bot's sight.
    /// </summary>
    public sealed class BotVisibilityInfo
    {
        public readonly AIAgentDataComponentsNode agentData;
        public bool isVisible;

        public BotVisibilityInfo(AIAgentDataComponentsNode agentData)
        {
            this.agentData = agentData;
        }
    }
}
