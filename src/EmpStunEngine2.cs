/// <summary>
/// Counts down the EMP stun, once per tick, for every tracked EmpNode whose locator object is
/// active. Each tick lowers the node's timer, feeds the elapsed fraction to two audio parameters,
/// and, when the timer reaches zero, dispatches the node's ID to activate the stun. It then
/// deactivates the locator object, which stops further countdown for that node. Nodes join and
/// leave the list through Add and Remove.
/// </summary>
internal sealed class EmpStunEngine2 : Svelto.ECS.SingleNodeEngine<EmpNode>, Svelto.ECS.IQueryableNodeEngine, Svelto.Ticker.Legacy.ITickable
{
    private global::Svelto.DataStructures.FasterList<EmpNode> _empNodes = new global::Svelto.DataStructures.FasterList<EmpNode>();

    [global::Svelto.IoC.InjectAttribute]
    internal EmpLocatorPool EmpEvents { private get; set; }

    public global::Svelto.ECS.IEngineNodeDB nodesDB { private get; set; }

    protected override void Add(EmpNode node)
    {
        _empNodes.Add(node);
    }

    protected override void Remove(EmpNode node)
    {
        _empNodes.Remove(node);
    }

    public void Tick(float dt)
    {
      EmpNode node;
      global::Svelto.DataStructures.FasterListEnumerator<EmpNode> enumerator;
      float countdown, countdownDuration; global::UnityEngine.GameObject empVFX;
      enumerator = _empNodes.GetEnumerator();
      while (enumerator.MoveNext())
      {
        node = enumerator.Current;
        if (node.LocatorObject.empLocatorObject.gameObject.activeSelf)
        {
          // The timer is lowered by Unity's Time.deltaTime, not by the dt argument.
          node.LocatorCountdown.countdownTimer -= global::UnityEngine.Time.deltaTime;
          countdown = node.LocatorCountdown.countdownTimer;
          countdownDuration = node.LocatorCountdown.countdown;

          // The value is 1 minus remaining time over total time, so it rises from 0 at the start
          // to 1 at expiry; for example, 2 seconds left of 8 gives 0.75.
          Fabric.EventManager.Instance.SetParameter(StringLookup.Lookup(1458817361), StringLookup.Lookup(1458817349), 1.0f - (countdown / countdownDuration), (global::UnityEngine.GameObject)null); 
          Fabric.EventManager.Instance.SetParameter(StringLookup.Lookup(1458817202), StringLookup.Lookup(1458817349), 1.0f - (countdown / countdownDuration), (global::UnityEngine.GameObject)null); 
          
          if (countdown <= 0)
          {
            int instanceID = node.ID;

            node.StunActivation.activateEmpStun.Dispatch(ref instanceID);
          
            empVFX = node.LocatorObject.empLocatorObject;
            empVFX.SetActive(false);
          }
        }
      }
    }
}
