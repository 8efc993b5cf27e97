using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Uploads the save data of a game mode.
/// </summary>
internal interface ITask2 : IServiceRequest<GameModeSnapshot>, IAnswerOnComplete, ITask
{
}
