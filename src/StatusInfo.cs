internal partial struct StatusInfo
{
    private ResultCode _code;
    private object _detail;

    public StatusInfo(ResultCode code, object detail = null)
    {
        _code = code;
        _detail = detail;
    }

    public ResultCode Code()
    {
        return _code;
    }

    /// <summary>
    /// This needs a non-null detail, because the constructor's default null makes the ToString call
    /// throw a NullReferenceException.
    /// </summary>
    public string GetDetailText()
    {
        return _detail.ToString();
    }
}
