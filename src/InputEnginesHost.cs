/*
 * Hosts a fixed set of input engines. Each ICharacterInputListener component that is added or
 * removed is registered or unregistered on every engine, and each tick polls every engine's keys
 * while the shared enabled state allows it. Registration ignores the enabled state, so listeners
 * stay attached while polling is paused.
 */
using System.Collections.Generic;
using Svelto.ES.Legacy;
using Svelto.Ticker.Legacy;

internal sealed class InputEnginesHost : IEngine, ITickable, ITickableBase {
    private readonly EnabledState enabledState;
    private List<ComponentBase4> engines;

    public InputEnginesHost(EnabledState enabledState, params ComponentBase4[] engines) {
        this.enabledState = enabledState;
        // Copies the params array into a list, so later changes to the caller's array do not
        // affect which engines are polled.
        this.engines = new List<ComponentBase4>(engines);
    }

    public System.Type[] AcceptedComponents() {
        return new System.Type[] {
            typeof(ICharacterInputListener)
        };
    }

    public void Add(IComponent component) {
        if (component is ICharacterInputListener) {
            for (int i = 0; i < engines.Count; i++) {
                ComponentBase4 engine = engines[i];
                engine.RegisterListener(component as ICharacterInputListener);
            }
        }
    }

    public void Remove(IComponent component) {
        if (component is ICharacterInputListener) {
            for (int i = 0; i < engines.Count; i++) {
                ComponentBase4 engine = engines[i];
                engine.UnregisterListener(component as ICharacterInputListener);
            }
        }
    }

    public void Tick(float deltaTime) {
        if (enabledState.IsEnabled) {
            for (int i = 0; i < engines.Count; i++) {
                ComponentBase4 engine = engines[i];
                engine.PollKeys();
            }
        }
    }
}
