/*
 * Base for GUI components that own a view, a name and an optional BrawlInfo target. SetTarget
 * moves the progress and completion handlers from the old target to the new one whenever that
 * target is an IUiEventSource, and subclasses react by overriding OnProgressChanged and
 * OnCompleted. Activate sets up and shows the view, Deactivate hides it, and HandleMessage maps
 * Show and Hide messages onto the view.
 */
using System;
using Robocraft.GUI;

internal abstract class GuiComponentBase : ComponentBase2
{
    private string name;
    private BrawlInfo target;

    public abstract ComponentView GetView();

    public abstract void SetView(ComponentView view);

    protected GuiComponentBase()
    {
    }

    protected BrawlInfo GetTarget()
    {
        return this.target;
    }

    public string GetName()
    {
        return this.name;
    }

    public void SetViewName(string name)
    {
        this.name = name;
    }

    public void SetTarget(BrawlInfo target)
    {
        // Unhooks from the old target first, so a replaced target no longer calls this component.
        // Removal works because new delegates for the same method and instance compare equal.
        if (this.target != null && this.target is IUiEventSource)
        {
            IUiEventSource source = (IUiEventSource)this.target;
            source.RemoveItemChangedHandler(new Action<int, int>(this.OnProgressChanged));
            source.RemoveChangedHandler(new Action(this.OnCompleted));
        }

        this.target = target;

        if (this.target != null && this.target is IUiEventSource)
        {
            IUiEventSource source2 = (IUiEventSource)this.target;
            source2.AddItemChangedHandler(new Action<int, int>(this.OnProgressChanged));
            source2.AddChangedHandler(new Action(this.OnCompleted));
        }
    }

    protected virtual void OnProgressChanged(int increment, int Count)
    {
    }

    protected virtual void OnCompleted()
    {
    }

    public virtual void Activate()
    {
        this.GetView().Setup();
        this.GetView().Show();
    }

    public virtual void Deactivate()
    {
        this.GetView().Hide();
    }

    public virtual void HandleMessage(GenericComponentMessage msg)
    {
        // Message types other than Show and Hide are ignored.
        switch (msg.Message)
        {
            case MessageType.Show:
                this.GetView().Show();
                break;
            case MessageType.Hide:
                this.GetView().Hide();
                break;
        }
    }
}
