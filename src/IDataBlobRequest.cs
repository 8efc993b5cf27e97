using Svelto.ServiceLayer;

/// <summary>
/// Searches the items that a filter selects and answers with the page found.
/// </summary>
internal interface IDataBlobRequest : IServiceRequest<ItemSearchFilter>, IAnswerOnComplete<ListResult>
{
}
