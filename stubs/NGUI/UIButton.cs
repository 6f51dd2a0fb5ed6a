// Stand-in for NGUI's UIButton (runs onClick when clicked while enabled; a disabled one takes no touches, see UICamera.Notify)
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] private bool mIsEnabled = true;

    public bool isEnabled
    {
        get { return mIsEnabled; }
        set { mIsEnabled = value; }
    }

    // The sprite shown while idle: kept, and handed to the UISprite on the same object.
    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null) sprite.spriteName = value;
        }
    }

    [SerializeField] private string mNormalSprite;

    private void OnClick()
    {
        if (mIsEnabled) EventDelegate.Execute(onClick);
    }
}
