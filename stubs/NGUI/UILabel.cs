// Stand-in for NGUI's UILabel: a widget that holds its text; nothing is drawn.
public class UILabel : UIWidget
{
    public string text = string.Empty;
    public bool supportEncoding = true;

    public void ProcessText(bool legacyMode, bool full)
    {
    }

    // Hands this label's settings to NGUIText for the measuring that follows.
    public void UpdateNGUIText()
    {
        NGUIText.lineWidth = width;
        NGUIText.encoding = supportEncoding;
    }
}
