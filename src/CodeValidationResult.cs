/// <summary>
/// Mutable value type holding the fields of a code validation result, each exposed through a plain
/// getter and setter with no validation. As a struct, a copy that is returned or passed by value
/// has its own fields, so setters called on a copy leave the original unchanged. A default instance
/// has both flags false, score 0, every string null and the result code at its default value.
/// </summary>
struct CodeValidationResult
{
    bool m_IsReady;
    PromotionResultCode m_ResultCode;
    bool m_IsFinal;
    float m_Score;
    string m_Title;
    string m_Message;
    string m_Subtitle;
    string m_Footer;

    public bool GetIsReady()
    {
        return m_IsReady;
    }

    public void SetIsReady(bool value)
    {
        m_IsReady = value;
    }

    public PromotionResultCode GetResultCode()
    {
        return m_ResultCode;
    }

    public void SetResultCode(PromotionResultCode value)
    {
        m_ResultCode = value;
    }

    public bool GetIsFinal()
    {
        return m_IsFinal;
    }

    public void SetIsFinal(bool value)
    {
        m_IsFinal = value;
    }

    public float GetScore()
    {
        return m_Score;
    }

    public void SetScore(float value)
    {
        m_Score = value;
    }

    public string GetTitle()
    {
        return m_Title;
    }

    public void SetTitle(string value)
    {
        m_Title = value;
    }

    public string GetMessage()
    {
        return m_Message;
    }

    public void SetMessage(string value)
    {
        m_Message = value;
    }

    public string GetSubtitle()
    {
        return m_Subtitle;
    }

    public void SetSubtitle(string value)
    {
        m_Subtitle = value;
    }

    public string GetFooter()
    {
        return m_Footer;
    }

    public void SetFooter(string value)
    {
        m_Footer = value;
    }
}
