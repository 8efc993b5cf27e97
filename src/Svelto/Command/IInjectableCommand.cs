namespace Svelto.Command
{
    /// <summary>
    /// A command that takes one value before it runs: Inject returns the command itself, so
    /// Build&lt;T&gt;().Inject(value).Execute() reads as one line.
    /// </summary>
    public interface IInjectableCommand<TDependency> : ICommand
    {
        ICommand Inject(TDependency dependency);
    }
}
