/*
 * Plays a one-shot shatter effect: tints the particle material with color, sets start size, and
 * emits count particles in a burst at time zero.
 */
using UnityEngine;

namespace Assets.Game.Scripts.Effect
{
    [AddComponentMenu("Game/Effect/Broken")]
	public class Broken : MonoBehaviour
	{
        public ParticleSystem brokenParticleSystem;
        public Renderer brokenRenderer;

        public void Play(Color color, float size, int count)
        {
            ParticleSystem.MainModule main = brokenParticleSystem.main;
            brokenRenderer.material.SetColor("_Color", color);
            main.startSize = size;
            // Replacing the burst list means this single burst is the only one fired per Play.
            brokenParticleSystem.emission.SetBursts(new ParticleSystem.Burst[] { new ParticleSystem.Burst(0f, (short)count) });
            brokenParticleSystem.Play();
        }
	}
}
