// Stand-in for NGUI's UISprite: a widget that shows the named sprite of an atlas; nothing is drawn.
public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
}
