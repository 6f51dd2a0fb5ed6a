/*
 * Tints a car fragment by setting the _Color property on its renderer's material.
 */
using UnityEngine;

namespace Assets.Game.Scripts.Effect
{
    [AddComponentMenu("Game/Effect/CarPart")]
    public class CarPart : MonoBehaviour
    {
        public Renderer blockRenderer;

        public void SetColor(Color color)
        {
            blockRenderer.material.SetColor("_Color", color);
        }
    }
}
