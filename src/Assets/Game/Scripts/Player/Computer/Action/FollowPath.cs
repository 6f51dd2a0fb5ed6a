/*
 * Drives the Computer through a list of waypoints by running one Seek at a time. When the current
 * Seek reports arrival, the index advances and a new Seek is built for the next point. Tick
 * returns true only after the index has passed the last point.
 */
using System;
using UnityEngine;

namespace Assets.Game.Scripts.Player.Computer.Action
{
    public class FollowPath : ActionBase
    {
        public float seekThreshold;
        public float angleThreshold;

        private int _index;
        private Vector3[] _paths;
        private Seek _seek;

        public FollowPath(Computer computer,Vector3[] paths,float angleThreshold=5f,float seekThreshold=0.5f) :base(computer)
        {
            _paths = paths;
            _index = 0;
            this.angleThreshold = angleThreshold;
            this.seekThreshold = seekThreshold;

            // paths must hold at least one point, because index 0 is read here.
            _seek = new Seek(computer, _paths[_index],angleThreshold,seekThreshold);
        }

        public override bool Tick(float deltaTime)
        {
            if (_index < _paths.Length)
            {
                if (_seek.Tick(deltaTime))
                {
                    // After the final arrival, _index equals paths.Length and this Tick still
                    // returns false; the next Tick returns true. For example, 3 points take 3
                    // arrivals plus one more Tick.
                    _index++;

                    if (_index < _paths.Length)
                    {
                        if (_seek != null)
                        {
                            _seek.Dispose();
                        }

                        _seek = new Seek(computer, _paths[_index],angleThreshold,seekThreshold);
                    }
                }
            }
            else
            {
                return true;
            }
            return false;
        }

        public override void Dispose()
        {
            if (_seek != null)
            {
                _seek.Dispose();
            }
        }
    }
}
