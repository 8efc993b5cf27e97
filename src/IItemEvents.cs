/*
 * One Dispatcher carrying an int and three carrying an ItemCategory, each typed with this
 * interface as its first argument.
 */
using Svelto.ECS.Legacy;

interface IItemEvents
{
    Dispatcher<IItemEvents, int> GetItemIdDispatcher();
    Dispatcher<IItemEvents, ItemCategory> GetItemCategoryAddedDispatcher();
    Dispatcher<IItemEvents, ItemCategory> GetItemCategoryRemovedDispatcher();
    Dispatcher<IItemEvents, ItemCategory> GetItemCategoryChangedDispatcher();
}
