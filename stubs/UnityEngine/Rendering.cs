// Stand-in for UnityEngine.Renderer and Material (no drawing; a material keeps its colours)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        [NonSerialized] internal Renderer owner;
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material() { }
        public Material(Material source) { name = source.name; colors = new Dictionary<string, Color>(source.colors); }
        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
        // an unset colour reads white, the shader default
        public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
    }

    public class Renderer : Component
    {
        Material _material;
        // the renderer's own copy, made on first use as Unity does
        public Material material
        {
            get
            {
                if (_material == null || _material.owner != this)
                    _material = new Material(_material ?? new Material { name = "Default-Material" }) { name = (_material?.name ?? "Default-Material") + " (Instance)", owner = this };
                return _material;
            }
        }
    }
}
