/*
 * Connects a generic button view to GUI component messages, switching the view on Enable and
 * Disable messages.
 */
using Robocraft.GUI;

internal sealed class GenericButtonAdapter : GuiComponentBase
{
    protected GenericButtonComponentView button;

    public override ComponentView GetView()
    {
        return this.button;
    }

    public override void SetView(ComponentView view)
    {
        this.button = (view as GenericButtonComponentView);
    }

    public override void HandleMessage(GenericComponentMessage message)
    {
        switch (message.Message)
        {
        case MessageType.Enable:
            this.button.Enable();
            break;
        case MessageType.Disable:
            this.button.Disable();
            break;
        }
        // Every message, including Enable and Disable, still reaches the base handler.
        base.HandleMessage(message);
    }
}
