// Stand-in for NGUI's UIInput (a text field: value, and onSubmit run by Submit)
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public string value = "";
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    // The keyboard's Return: hands the typed value to the onSubmit list.
    public void Submit()
    {
        EventDelegate.Execute(onSubmit);
    }
}
