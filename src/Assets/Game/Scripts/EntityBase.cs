/*
 * Base for scene objects that can hold one buff. Unity's Awake calls Init once, and each Update
 * calls Tick with the frame's elapsed seconds.
 */
using UnityEngine;
using Assets.Game.Scripts.Buff;

namespace Assets.Game.Scripts
{
    /// <summary>
    /// 场景中跟随buff的实体
    /// </summary>
    public abstract class EntityBase : ExtensionMonoBehaviour
    {
        [HideInInspector]
        public BuffBase buff;

        void Awake()
        {
            Init();
        }

        void Update()
        {
            Tick(Time.deltaTime);
        }

        public abstract void Init();

        public abstract void Tick(float deltaTime);
    }
}
