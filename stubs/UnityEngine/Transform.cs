// Stand-in for UnityEngine.Transform (hierarchy; local and world position, rotation, scale)
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
{
    internal Transform _parent;
    internal List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    public Transform parent { get => _parent; set => SetParent(value, true); }
    public void SetParent(Transform p, bool worldPositionStays = true)
    {
        if (p == _parent) return;
        Vector3 pos = position, scale = lossyScale;
        Quaternion rot = rotation;
        bool was = gameObject.activeInHierarchy;
        _parent?.children.Remove(this);
        _parent = p;
        p?.children.Add(this);
        if (worldPositionStays)
        {
            position = pos;
            rotation = rot;
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
        }
        Engine.ActiveChanged(gameObject, was);
    }
    public Transform root => _parent == null ? this : _parent.root;
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    // Path "a/b" below this transform, inactive children included
    public Transform Find(string path)
    {
        Transform t = this;
        foreach (string part in path.Split('/'))
            if ((t = t.children.Find(c => c.gameObject.name == part)) == null) return null;
        return t;
    }

    public Vector3 position
    {
        get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
        set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
    }
    public Quaternion rotation
    {
        get => _parent == null ? localRotation : _parent.rotation * localRotation;
        set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
    }
    /// <summary>
    /// eulerAngles can only be read in this stub; Unity's can also be set.
    /// </summary>
    public Vector3 eulerAngles => rotation.eulerAngles;
    /// <summary>
    /// Scales multiply per axis here and ignore rotation, so under a rotated parent with
    /// non-uniform scale this differs from Unity's lossyScale.
    /// </summary>
    public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

    public Matrix4x4 worldToLocalMatrix => new Matrix4x4 { worldToLocal = this };

    public Vector3 TransformPoint(Vector3 p)
    {
        Vector3 x = localPosition + localRotation * Vector3.Scale(localScale, p);
        return _parent == null ? x : _parent.TransformPoint(x);
    }
    public Vector3 InverseTransformPoint(Vector3 p)
    {
        Vector3 x = Quaternion.Inverse(localRotation) * ((_parent == null ? p : _parent.InverseTransformPoint(p)) - localPosition);
        return new Vector3(x.x / localScale.x, x.y / localScale.y, x.z / localScale.z);
    }
    public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
}
