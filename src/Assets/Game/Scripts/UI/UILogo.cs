/*
 * Shows the logo for lifeTime seconds after Init and then loads a random game scene exactly once.
 */
namespace Assets.Game.Scripts.UI
{
    using Assets.Game.Scripts.Data;
    using Assets.Game.Scripts.GameMode;
    using UnityEngine;

    /// <summary>
    /// Logo界面脚本。
    /// </summary>
    [AddComponentMenu("Game/UI/UILogo")]
	public class UILogo : UIBase
	{
		private bool _isLoad;
		private float _timer;

		/// <summary>
		/// logo停留的时间。
		/// </summary>
		public float lifeTime;

		public override void Init()
        {
			this._isLoad = false;
			// The deadline is stored as an absolute time. For example, Init at Time.time 2.0 with
			// lifeTime 3 loads the scene after 5.0.
			this._timer = this.lifeTime + Time.time;
        }

        public override void Reset()
        {
        }

		public override void Dispose()
		{
		}

		private void Update()
		{
			if (!this._isLoad && this._timer < Time.time)
			{
				// The flag is set before loading so that later frames before the scene change do
				// not start a second load.
				this._isLoad = true;
				BaseGameMode.LoadRandomScene();
			}
		}
	}
}
