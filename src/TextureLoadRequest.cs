using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

/// <summary>
/// Request to load a texture, served from the session cache when it is already there
/// </summary>
internal sealed partial class TextureLoadRequest : ServiceRequestBase, IServiceRequest<LabeledValue>, IAnswerOnComplete<Texture2D>, ITask
{
    /// <summary>
    /// Seconds that a texture missing from the cache is waited for before the request fails.
    /// </summary>
    private static float _waitTime = 5f;

    public TextureLoadRequest()
    {
    }

    bool _isDone;
    public bool isDone
    {
        get { return _isDone; }
    }

    void setDone(bool done)
    {
        _isDone = done;
    }

    string _textureKey;
    ClanAction _source;
    IServiceAnswer<Texture2D> _answer;

    public void Inject(LabeledValue request)
    {
        _textureKey = request.label;
        _source = request.value;
    }

    public void Execute()
    {
        // A cached texture is answered at once; otherwise it is loaded asynchronously.
        Texture2D cached = SessionCache.sessionState.Fetch(_source, _textureKey);

        if (cached != null)
        {
            setAnswer(cached);
        }
        else
        {
            TaskRunner.Instance.Run(LoadTextureRoutine(_source, _textureKey));
        }
    }

    /// <summary>
    /// Waits for the image loader to put the texture in the session cache, and fails once
    /// _waitTime has passed without it.
    /// </summary>
    System.Collections.IEnumerator LoadTextureRoutine(ClanAction source, string textureKey)
    {
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTime < _waitTime)
        {
            Texture2D texture = SessionCache.sessionState.Fetch(source, textureKey);
            if (texture != null)
            {
                setAnswer(texture);
                yield break;
            }
            yield return null;
        }
        setFailed(textureKey);
    }

    public IServiceRequest SetAnswer(IServiceAnswer<Texture2D> answer)
    {
        _answer = answer;
        return this;
    }

    void setFailed(string error)
    {
        // With no failure handler on the answer, the error is only logged; the request is still
        // marked done.
        if (_answer != null && _answer.failed != null)
        {
            _answer.failed(new ServiceBehaviour(Localization.Get(StringLookup.Lookup(1458746903), true),
                string.Format(StringLookup.Lookup(1458804806), Localization.Get(StringLookup.Lookup(1458807054), true), error)));
        }
        else
        {
            Utility.Console.LogError(StringLookup.Lookup(1458829434) + error);
        }

        setDone(true);
    }

    void setAnswer(Texture2D result)
    {
        if (_answer != null && _answer.succeed != null)
        {
            _answer.succeed(result);
        }
        else
        {
            // A texture with no success handler is dropped with a warning, but the request still
            // completes.
            Utility.Console.LogWarning(StringLookup.Lookup(1458829412));
        }

        setDone(true);
    }
}
