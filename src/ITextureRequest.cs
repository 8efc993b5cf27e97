/*
 * Task-capable service request that takes a string and answers with a Texture2D, plus a settable
 * loaded flag.
 */
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

internal interface ITextureRequest : IServiceRequest<string>, IAnswerOnComplete<Texture2D>, ITask, IServiceRequest, IAbstractTask
{
    bool GetLoaded();
    void SetLoaded(bool loaded);
}
