namespace Robocraft.GUI
{
    /// <summary>
    /// A message between generic GUI components. An empty Target addresses every component that
    /// hears it; Originator names the sender. A handler that consumes it keeps it from the
    /// components that would hear it after.
    /// </summary>
    public sealed class GenericComponentMessage
    {
        public GenericComponentMessage(MessageType message, string target, string originator, IGenericComponentDataContainer data = null)
        {
            Message = message;
            Target = target;
            Originator = originator;
            Data = data;
        }

        public MessageType Message { get; private set; }

        public string Target { get; private set; }

        public string Originator { get; private set; }

        public IGenericComponentDataContainer Data { get; private set; }

        public bool IsConsumed { get; private set; }

        public void Consume()
        {
            IsConsumed = true;
        }
    }
}
