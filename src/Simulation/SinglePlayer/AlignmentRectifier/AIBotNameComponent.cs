namespace Simulation.SinglePlayer.AlignmentRectifier
{
    /// <summary>
    /// The name shown for an AI bot.
    /// </summary>
    public sealed class AIBotNameComponent : IAIBotNameComponent
    {
        readonly string _botName;

        public AIBotNameComponent(string botName)
        {
            _botName = botName;
        }

        public string botName
        {
            get { return _botName; }
        }
    }
}
