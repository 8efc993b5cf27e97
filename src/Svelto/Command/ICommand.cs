/*
 * A single parameterless action that implementers run through Execute.
 */
namespace Svelto.Command
{
    public interface ICommand
    {
        void Execute();
    }
}
