// Stand-in for NGUI's UILabel (a text widget: the text is kept, not drawn)
public class UILabel : UIWidget
{
    public string text = "";
}
