/*
 * Mutable holder for a single forge action type value.
 */
using Mothership.Forge;

internal sealed class ForgeActionHolder
{
	public ForgeActionType actionType;
}
