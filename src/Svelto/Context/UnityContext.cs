using Svelto.Context;
using UnityEngine;

// The framework's context holders stand in the global namespace: their callers reach them without a
// using of Svelto.Context.

/// <summary>
/// The object of a scene that holds a context. A subclass says what happens when it wakes.
/// </summary>
public abstract class UnityContext : MonoBehaviour
{
    protected abstract void OnAwake();
}

/// <summary>
/// The context object that creates its composition root when it wakes and tells it when the
/// context is created (wake), initialized (start) and destroyed.
/// </summary>
public class UnityContext<T> : UnityContext where T : class, ICompositionRoot, new()
{
    protected override void OnAwake()
    {
        _applicationRoot = new T();
        _applicationRoot.OnContextCreated(this);
    }

    void Awake()
    {
        OnAwake();
    }

    void Start()
    {
        _applicationRoot.OnContextInitialized();
    }

    void OnDestroy()
    {
        _applicationRoot.OnContextDestroyed();
    }

    T _applicationRoot;
}
