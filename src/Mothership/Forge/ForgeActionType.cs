/*
 * Initiate and confirm pairs for forge actions.
 */
namespace Mothership.Forge
{
    public enum ForgeActionType
    {
        RemoveAllItemsInitiated, RemoveAllItemsConfirmed, ForgeItemsInitiate, ForgeItemsConfirmed
    }
}
