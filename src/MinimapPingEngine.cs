/// <summary>
/// Drives minimap ping mode from an input axis. While the axis is positive it opens the ping
/// context, shows the map, switches the mode switcher and sets the ping cursor. Once the axis
/// returns to zero, ping mode ends at once, but the context closes only after the close timer,
/// counted down in Tick, has run out. Becoming the local target or any camera toggle blocks pinging
/// and leaves ping mode, and completion of the local target's player allows pinging again. Input
/// handling needs both the minimap and map components added.
/// </summary>
internal sealed class MinimapPingEngine : global::Svelto.ES.Legacy.IEngine, global::Svelto.Ticker.Legacy.ITickable, global::Svelto.IoC.IInitialize
{
    private MinimapComponent _minimap;
    private ComponentBase _mapComponent;
    private global::UnityEngine.Vector2 _pixelOffset;
    private float _closeTimer;
    private bool _isPingContextOpen;
    private bool _isPingModeActive;
    /// <summary>
    /// Set when the ping context opened on a minimap that was already zoomed, so closing the
    /// context leaves the zoom as it was.
    /// </summary>
    private bool _keepZoomed;
    private float _scaledHalfMapSize;
    private bool _canPing = true;

    [global::Svelto.IoC.InjectAttribute]
    private IModeSwitcher ModeSwitcher { get; set; }
    [global::Svelto.IoC.InjectAttribute]
    private PlayerEventHub PlayerEvents { get; set; }
    [global::Svelto.IoC.InjectAttribute]
    private HitRegistrar HitRegistrar { get; set; }
    [global::Svelto.IoC.InjectAttribute]
    private TargetLockTracker TargetLockTracker { get; set; }
    [global::Svelto.IoC.InjectAttribute]
    private CameraController CameraController { get; set; }

    void global::Svelto.IoC.IInitialize.OnDependenciesInjected()
    {
      PlayerEvents.AddCompleted(new global::System.Action<LoadRequest>(OnPlayerCompleted));
      HitRegistrar.AddTargetRegistered(new global::System.Action<int>(OnTargetRegistered));
      CameraController.ncz(new global::System.Action<bool>(OnCameraToggled));
    }

    public global::System.Type[] AcceptedComponents()
    {
      return new global::System.Type[] { typeof(MinimapComponent), typeof(EntityComponentBase), typeof(ComponentBase) };
    }

    public void Add(global::Svelto.ES.Legacy.IComponent component)
    {
      // The type checks run in this order, so a component matching more than one branch is handled
      // only by the first.
      if (component is MinimapComponent)
      {
        _minimap = component as MinimapComponent;
        _pixelOffset = _minimap.GetPixelOffset();
        _scaledHalfMapSize = _minimap.GetScaledHalfMapSize();
      }
      else if (component is ComponentBase)
      {
        _mapComponent = component as ComponentBase;
      }
      else if (component is EntityComponentBase)
      {
        (component as EntityComponentBase).AddInputListener(new global::System.Action<CharacterInputState>(OnInputChanged));
      }
    }

    /// <summary>
    /// Removal builds a new delegate for OnInputChanged; delegates with the same target and method
    /// compare equal, so it matches the one added in Add.
    /// </summary>
    public void Remove(global::Svelto.ES.Legacy.IComponent component)
    {
      if (component is MinimapComponent)
      {
        _minimap = null;
      }
      else if (component is ComponentBase)
      {
        _mapComponent = null;
      }
      else if (component is EntityComponentBase)
      {
        (component as EntityComponentBase).RemoveInputListener(new global::System.Action<CharacterInputState>(OnInputChanged));
      }
    }

    public void Tick(float deltaTime)
    {
      // The timer counts down only while positive, so it rests at or just below zero until the
      // next ping input resets it.
      if (_closeTimer > 0f)
      {
        _closeTimer -= deltaTime;
      }
    }

    private void OnInputChanged(CharacterInputState input)
    {
      HandlePingInput(input);
    }

    private void HandlePingInput(CharacterInputState input)
    {
      // Axis 15 is read, and any positive value counts as pressed.
      float pingAxis = input.axisValues[15];
      // While pinging is blocked, input is ignored entirely, so an open context stays open until
      // pinging is allowed again.
      if (_canPing)
      {
        if (pingAxis > 0f)
        {
          if (!_isPingContextOpen)
          {
            SetPingContextActive(true);
            Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458825306), Fabric.EventAction.PlaySound);
            _isPingContextOpen = true;
          }
          if (!_isPingModeActive)
          {
            _minimap.SetCanPing(true);
            _mapComponent.SetMode(MMode.ShowMap);
            ModeSwitcher.EnterModeThree();
            global::UnityEngine.Cursor.SetCursor(_minimap.GetPingMouseCursor(), global::UnityEngine.Vector2.zero, global::UnityEngine.CursorMode.Auto);
            _isPingModeActive = true;
          }
          // The timer is refreshed on every positive input, so the context closes on the first
          // input event after the axis has stayed at zero for the close time.
          _closeTimer = _minimap.GetCloseTime();
        }
        else
        {
          if (_isPingContextOpen && _closeTimer <= 0f)
          {
            SetPingContextActive(false);
            Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458825283), Fabric.EventAction.PlaySound);
            _isPingContextOpen = false;
          }
          if (_isPingModeActive)
          {
            _minimap.SetCanPing(false);
            _mapComponent.SetMode(MMode.HideMap);
            ModeSwitcher.EnterModeFive();
            global::UnityEngine.Cursor.SetCursor(_minimap.GetDefaultMouseCursor(), global::UnityEngine.Vector2.zero, global::UnityEngine.CursorMode.Auto);
            _isPingModeActive = false;
          }
        }
      }
    }

    /// <summary>
    /// Zooms the minimap when the context opens on an unzoomed map and records whether it was
    /// already zoomed. On close it toggles back only if it did the zooming, so opening on a zoomed
    /// map sets _keepZoomed and closing leaves the map zoomed.
    /// </summary>
    private void SetPingContextActive(bool active)
    {
      _minimap.SetIsPingContextActive(active);
      if (!_minimap.GetIsMinimapZoomed() && _minimap.GetIsPingContextActive())
      {
        _minimap.ToggleMinimap();
        _keepZoomed = false;
      }
      else if (_minimap.GetIsPingContextActive())
      {
        _keepZoomed = true;
      }
      if (!_keepZoomed && !_minimap.GetIsPingContextActive())
      {
        _minimap.ToggleMinimap();
      }
    }

    private void OnTargetRegistered(int playerId)
    {
      // Only the local target's registration blocks pinging. Ping mode is left as on input
      // release, but the context flag is left unchanged.
      if (playerId == TargetLockTracker.GetLocalTargetId())
      {
        _canPing = false;
        if (_isPingModeActive)
        {
          _minimap.SetCanPing(false);
          _mapComponent.SetMode(MMode.HideMap);
          ModeSwitcher.EnterModeFive();
          global::UnityEngine.Cursor.SetCursor(_minimap.GetDefaultMouseCursor(), global::UnityEngine.Vector2.zero, global::UnityEngine.CursorMode.Auto);
          _isPingModeActive = false;
        }
      }
    }

    private void OnPlayerCompleted(LoadRequest request)
    {
      if (request.Id == TargetLockTracker.GetLocalTargetId())
      {
        _canPing = true;
      }
    }

    private void OnCameraToggled(bool value)
    {
      // Any camera toggle blocks pinging, whatever its value; only OnPlayerCompleted allows it
      // again.
      _canPing = false;
      if (_isPingModeActive)
      {
        _minimap.SetCanPing(false);
        _mapComponent.SetMode(MMode.HideMap);
        ModeSwitcher.EnterModeFive();
        global::UnityEngine.Cursor.SetCursor(_minimap.GetDefaultMouseCursor(), global::UnityEngine.Vector2.zero, global::UnityEngine.CursorMode.Auto);
        _isPingModeActive = false;
      }
    }
}
