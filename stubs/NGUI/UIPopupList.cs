// Stand-in for NGUI's UIPopupList (a choice among items; onChange runs only when the value changes)
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<string> items = new List<string>();

    // No list is drawn here: a tap picks the next item, as opening the list and choosing it would.
    private void OnClick() { value = items[(items.IndexOf(mValue) + 1) % items.Count]; }

    [SerializeField] private string mValue;

    public string value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }
}
