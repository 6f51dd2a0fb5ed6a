// Stand-in for NGUI's UIWidget (a drawn UI element: colour, alpha and size; nothing is drawn)
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = Mathf.Clamp01(value); }
    }
}
