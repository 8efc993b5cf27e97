/// <summary>
/// Shows a ping selector over the minimap while any of three input axes is held, and greys out the
/// ping buttons during the overlay's cooldown. Components arrive through Add and Remove: entity
/// components feed input to OnInput, while the minimap, button panel and overlay are kept as
/// references that Tick and OnInput use without null checks, so all three must be present before
/// ticking or input. The onCooldown and selectorShown flags make each state change happen once per
/// transition, not on every frame.
/// </summary>
internal sealed class PingController : Svelto.ES.Legacy.IEngine, Svelto.Ticker.Legacy.ITickable, Svelto.IoC.IInitialize, Svelto.Ticker.Legacy.ITickableBase {
    private MinimapComponent minimap;
    private PingButtonPanel pingPanel;
    private PingOverlayComponent pingOverlay;
    private bool onCooldown;
    private bool selectorShown;
    public PingController() {
    }

    void Svelto.IoC.IInitialize.OnDependenciesInjected() {
    }

    public System.Type[] AcceptedComponents() {
        return new System.Type[] {
            typeof(MinimapComponent),
            typeof(PingButtonPanel),
            typeof(EntityComponentBase),
            typeof(PingOverlayComponent)
        };
    }

    public void Add(Svelto.ES.Legacy.IComponent component) {
        // Entity components are not stored; only their input listener is attached here and
        // detached in Remove.
        if (component is EntityComponentBase) {
            (component as EntityComponentBase).AddInputListener(OnInput);
        } else if (component is MinimapComponent) {
            minimap = component as MinimapComponent;
        } else if (component is PingButtonPanel) {
            pingPanel = component as PingButtonPanel;
        } else if (component is PingOverlayComponent) {
            pingOverlay = component as PingOverlayComponent;
        }
    }

    public void Remove(Svelto.ES.Legacy.IComponent component) {
        if (component is EntityComponentBase) {
            (component as EntityComponentBase).RemoveInputListener(OnInput);
        } else if (component is MinimapComponent) {
            minimap = null;
        } else if (component is PingButtonPanel) {
            pingPanel = null;
        } else if (component is PingOverlayComponent) {
            pingOverlay = null;
        }
    }

    public void Tick(float deltaSec) {
        float remaining = pingOverlay.GetCooldownTime();
        float total = pingOverlay.GetCooldownDuration();
        // On the first frame with cooldown left the buttons are disabled; after that the bar
        // tracks progress, so with 2 of 8 seconds remaining it shows 1 - 2/8 = 0.75.
        if (remaining > 0f) {
            if (!onCooldown) {
                SetPingButtonsEnabled(false);
                onCooldown = true;
            }
            pingPanel.SetProgressBarValue(1f - remaining / total);
        } else if (onCooldown) {
            SetPingButtonsEnabled(true);
            pingPanel.SetProgressBarValue(0f);
            onCooldown = false;
        }
    }

    private void OnInput(CharacterInputState input) {
        // Holding any of the three axes keeps the selector open; it closes only when all of them
        // are zero.
        if (input.axisValues[16] > 0f || input.axisValues[18] > 0f || input.axisValues[17] > 0f) {
            // Position, scale and the opening sound are set only when the selector opens, so it
            // does not follow the mouse while held.
            if (!selectorShown) {
                pingPanel.SetPingSelectorActive(true);
                Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458821939), Fabric.EventAction.PlaySound);
                float scaledHalfSize = minimap.GetScaledHalfMapSize();
                float unscaledHalfSize = minimap.GetUnscaledHalfMapSize();
                UnityEngine.Vector2 offset = minimap.GetPixelOffset();
                UnityEngine.Vector3 mouse = UnityEngine.Input.mousePosition;
                // Mouse x is measured from the right screen edge and y from the bottom, both
                // shifted by the minimap pixel offset.
                UnityEngine.Vector3 local = new UnityEngine.Vector3(UnityEngine.Screen.width - mouse.x + offset.x, mouse.y - offset.y, mouse.z);
                // Screen pixels become map units by dividing by the scaled map width and
                // multiplying by the unscaled width, with x negated to undo the right-edge
                // measure; with scaled half size 100, unscaled half size 50 and local x 40, x
                // becomes -(40 / 200 * 100) = -20.
                pingPanel.SetPingSelectorPosition(new UnityEngine.Vector3(-(local.x / (scaledHalfSize * 2f) * unscaledHalfSize * 2f), local.y / (scaledHalfSize * 2f) * unscaledHalfSize * 2f, local.z));
                // A larger selector is used when the cursor lies beyond the map's extent.
                if (IsOutsideMap(UnityEngine.Input.mousePosition)) {
                    pingPanel.SetPingSelectorScale(2f);
                } else {
                    pingPanel.SetPingSelectorScale(1.5f);
                }
                selectorShown = true;
            }
        } else if (selectorShown) {
            pingPanel.SetPingSelectorActive(false);
            Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458821895), Fabric.EventAction.PlaySound);
            selectorShown = false;
        }
    }
    private bool IsOutsideMap(UnityEngine.Vector3 position) {
        UnityEngine.Vector2 offset = minimap.GetPixelOffset();
        float scaledHalfSize = minimap.GetScaledHalfMapSize();
        UnityEngine.Vector3 local = new UnityEngine.Vector3(UnityEngine.Screen.width - position.x + offset.x, position.y - offset.y, position.z);
        // Only the far sides are tested: a point is outside when its distance from the right edge
        // or from the bottom exceeds the scaled map width, so negative local coordinates count as
        // inside.
        if (local.x > scaledHalfSize * 2f || local.y > scaledHalfSize * 2f) {
            return true;
        }
        return false;
    }
    private void SetPingButtonsEnabled(bool enabled) {
        // Cooldown toggles only these three ping types.
        pingPanel.SetButtonsEnabledOfType(Simulation.PingType.MOVE_HERE, enabled);
        pingPanel.SetButtonsEnabledOfType(Simulation.PingType.GOING_HERE, enabled);
        pingPanel.SetButtonsEnabledOfType(Simulation.PingType.DANGER, enabled);
    }
}
