// Stand-in for NGUI's UIButton (the enabled flag: a disabled one takes no touches, see UICamera.Notify; the idle sprite)
using UnityEngine;

public class UIButton : MonoBehaviour
{
    [SerializeField] private bool mIsEnabled = true;

    public bool isEnabled
    {
        get { return mIsEnabled; }
        set { mIsEnabled = value; }
    }

    // The sprite shown while idle: handed to the UISprite on the same object.
    public string normalSprite
    {
        set
        {
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null) sprite.spriteName = value;
        }
    }
}
