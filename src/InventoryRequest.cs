using Svelto.ServiceLayer;

/// <summary>
/// Answers with the player's loot crates.
/// </summary>
internal interface InventoryRequest : IServiceRequest, IAnswerOnComplete<CrateFilter>
{
}
