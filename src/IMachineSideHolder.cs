/// <summary>
/// One read-write MachineSide value, machineSide.
/// </summary>
interface IMachineSideHolder
{
    MachineSide machineSide { get; set; }
}
