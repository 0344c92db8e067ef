/*
 * Moves an object to a target transform over a given time along a curved path, bending to one side
 * in a random direction, then raises MoveFinished and can destroy the object. MoveTo and
 * MoveToAndDestroy both replace the finish callback and stop the running move before they start a
 * new coroutine, so only the latest move runs. PrizeAmount is plain data that callers attach to
 * the view.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    public class MovingView : MonoBehaviour
    {
        public int PrizeAmount { get; set; }

        /// <summary>
        /// Starts as a no-op delegate so the event can be invoked without a null check until it is
        /// set to null after a move.
        /// </summary>
        public event Action<MovingView> MoveFinished = v => { };

        private Coroutine _moveToCoroutine;

        private void StopMoveCoroutine()
        {
            if (_moveToCoroutine != null)
            {
                StopCoroutine(_moveToCoroutine);
            }
        }

        private IEnumerator MoveToCoroutine(Transform targetPosition, float time, float deviationPower, bool isDestroy)
        {
            // Picks a random unit direction in the XY plane; deviationPower sets how far the path
            // bends that way.
            var deviationDir = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0f).normalized;
            var deviation = deviationDir * deviationPower;

            var startPosition = transform.position;

            var percent = 0f;
            while (percent < 1)
            {
                // Progress grows by each frame's time divided by the total time. With time 0.5 and
                // frames of 0.1 s it reaches 1 after five frames, and the last step may pass 1,
                // which Lerp clamps.
                percent += Time.deltaTime / time;
                // The target position is read every frame, so a moving target is followed.
                // Vector2.Lerp drops z, so z becomes 0 here.
                transform.position = Vector2.Lerp(startPosition, targetPosition.position, percent);
                // The nested lerps add an offset of 2·p·(1−p)·deviation. It is zero at the start
                // and at the end and reaches half the deviation at p = 0.5.
                var upper = Vector3.Lerp(Vector2.zero, deviation, percent);
                var downer = Vector3.Lerp(deviation, Vector2.zero, percent);
                transform.position += Vector3.Lerp(upper, downer, percent);

                yield return null;
            }

            MoveFinished(this);
            // The event is cleared after it fires; the next MoveTo or MoveToAndDestroy sets a new
            // callback.
            MoveFinished = null;

            if(isDestroy)
            {
                Destroy(gameObject);
            }
        }

        public void MoveToAndDestroy(Transform targetTransform, float time, float deviationPower, Action<MovingView> callBack)
        {
            MoveFinished = v => callBack(v);
            StopMoveCoroutine();
            _moveToCoroutine = StartCoroutine(MoveToCoroutine(targetTransform, time, deviationPower, true));
        }

        public void MoveTo(Transform targetTransform, float time, float deviationPower, Action<MovingView> callBack)
        {
            MoveFinished = v => callBack(v);
            StopMoveCoroutine();
            _moveToCoroutine = StartCoroutine(MoveToCoroutine(targetTransform, time, deviationPower, false));
        }
    }
}
