/*
 * Moves this object in a straight line, over the inherited Duration in seconds, from where it
 * stands when Run is called to the Destination's position.
 */
using UnityEngine;

namespace Assets.Scripts.Scenes.MainGame
{
    public class WordCharGhostAnimation: GhostAnimationBase
    {
        [SerializeField]
        private Transform Destination;

        private bool _inRun;
        private float _currentTime;
        private Vector3 _startPos;
        private Vector3 _destPos;
        
        public override void Run()
        {
            _inRun = true;
            _currentTime = 0;
            _startPos = transform.position;
            _destPos = Destination.position;
        }
        
        private void Update()
        {
            if (_inRun)
            {
                // The fraction is taken before time advances, so the first frame sits at the
                // start. Going through Vector2 drops z, so the object moves at z 0.
                var complete = _currentTime / Duration;
                Vector2 newPos = Vector2.Lerp(_startPos, _destPos, complete);
                transform.position = newPos;
                _currentTime += Time.deltaTime;
                _inRun = _currentTime < Duration;
            }
        }
    }
}
