/*
 * Advances the attached particle system by unscaled time each frame, so it keeps animating while
 * Time.timeScale is slowed or zero.
 */
using UnityEngine;

namespace Assets.Game.Scripts.Effect
{
    [AddComponentMenu("Game/Effect/UnScaleTimeParticle")]
    public class UnScaleTimeParticle : MonoBehaviour
    {
        private ParticleSystem _particleSystem;

        private void Awake()
        {
            _particleSystem = GetComponent<ParticleSystem>();
        }

        private void Update()
        {
            _particleSystem.Simulate(Time.unscaledDeltaTime, true, false);
        }
    }
}
