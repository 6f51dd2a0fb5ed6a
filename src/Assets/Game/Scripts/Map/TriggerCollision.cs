/*
 * Plays an optional collision sound and spawns an optional effect prefab at a point. The
 * Controller overload only forwards its rigidbody position to the Vector3 overload, which does the
 * work.
 */
using UnityEngine;
using Assets.Game.Scripts.Item;
using ELROREL.Core;
using Assets.Game.Scripts.Player;


namespace Assets.Game.Scripts.Map
{
    [AddComponentMenu("Game/Map/TriggerCollision")]
    [RequireComponent(typeof(Collider))]
    public class TriggerCollision : MonoBehaviour
    {
        public AudioClip soundCollison;
        public GameObject effectCollison;

        public void CreateEffect(Controller controller)
        {
            CreateEffect(controller.myRigidbody.position);
        }

        public void CreateEffect(Vector3 position)
        {
            // Either field may be left empty in the Inspector, and each part is then skipped on
            // its own.
            if (soundCollison != null)
            {
                gbb.GetSoundManager.PlayEF(soundCollison, gbb.GetRandomPitch(0.2f));
            }
            if (effectCollison != null)
                Instantiate(effectCollison, position, Quaternion.identity);
        }
    }
}
