using Svelto.ECS.Legacy;

interface IIntEvents
{
    Dispatcher<IIntEvents, int> GetFirstIntDispatcher();
    Dispatcher<IIntEvents, int> GetSecondIntDispatcher();
    Dispatcher<IIntEvents, int> GetThirdIntDispatcher();
    Dispatcher<IIntEvents, int> GetFourthIntDispatcher();
    Dispatcher<IIntEvents, int> __ne8f355fc91423795a48cb449() { return GetFirstIntDispatcher(); }
    Dispatcher<IIntEvents, int> __nf2f9d3bfd4d540119ab2e351() { return GetSecondIntDispatcher(); }
    Dispatcher<IIntEvents, int> __n75d3175f3231a004eff9fa96() { return GetThirdIntDispatcher(); }
    Dispatcher<IIntEvents, int> __nbbf634cdc03ebeaae5173f18() { return GetFourthIntDispatcher(); }
}
