/// <summary>
/// Returns seven text strings, from title to tooltip, with no setters.
/// </summary>
interface ITextProvider
{
    string GetTitle();
    string GetSubtitle();
    string GetDescription();
    string GetFooter();
    string GetBody();
    string GetCaption();
    string GetTooltip();
}
