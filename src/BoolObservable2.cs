/// <summary>
/// Observable that carries bool values and adds nothing to the Svelto base class.
/// </summary>
internal sealed class BoolObservable2 : Svelto.Observer.Observable<bool> { }
