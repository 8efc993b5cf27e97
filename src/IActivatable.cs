/*
 * Exposes one read-only Dispatcher carrying an int, typed with this interface as its first
 * argument.
 */
using Svelto.ECS.Legacy;

interface IActivatable
{
    Dispatcher<IActivatable, int> activationConfirmed { get; }
}
