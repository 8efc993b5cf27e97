using Svelto.ServiceLayer;

/// <summary>
/// Validates the promotion code that it is given.
/// </summary>
internal interface IRequest : IServiceRequest<string>, IAnswerOnComplete<CodeValidationResult>
{
}
