/*
 * Four int-carrying Dispatchers obtained through methods, each typed with this interface as its
 * first argument.
 */
using Svelto.ECS.Legacy;

interface IIntEvents
{
    Dispatcher<IIntEvents, int> GetFirstIntDispatcher();
    Dispatcher<IIntEvents, int> GetSecondIntDispatcher();
    Dispatcher<IIntEvents, int> GetThirdIntDispatcher();
    Dispatcher<IIntEvents, int> GetFourthIntDispatcher();
}
