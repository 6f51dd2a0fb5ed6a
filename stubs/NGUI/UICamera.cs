// Stand-in for NGUI's UICamera (the touch system: here a touch is sent by Notify)
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // The hit of the current touch: set where the press lands, moved by each drag delta.
    public static RaycastHit lastHit;

    // A touch message to go (OnPress(bool), OnClick, OnDragStart, OnDrag(Vector2), OnDragEnd).
    // Objects not active in the hierarchy, or holding a disabled UIButton, take no touches.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && !button.isEnabled) return;
        if (funcName == "OnPress" && obj is bool && (bool)obj)
        {
            lastHit = new RaycastHit { point = go.transform.position };
        }
        else if (funcName == "OnDrag" && obj is Vector2)
        {
            Vector2 delta = (Vector2)obj;
            lastHit = new RaycastHit { point = lastHit.point + new Vector3(delta.x, delta.y, 0f) };
        }
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}
