// Stand-in for NGUI's UISprite (an atlas picture widget: the sprite name is kept, not drawn)
public class UISprite : UIWidget
{
    public string spriteName = "";

    // Sizes the widget to the sprite's pixels; there is no atlas art here, so the size stays.
    public void MakePixelPerfect()
    {
    }
}
