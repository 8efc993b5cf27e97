/*
 * Four public interface fields on a NodeWithID subclass, without logic.
 */
using Svelto.ECS;

internal sealed class ScreenDataNode : NodeWithID
{
	public IRigidbodyPositions Header;

	public IMachineMapHolder Body;

	public IPlayerMachineInfo Footer;

	public ICrystalAnimatorHolder Icon;
}
