/*
 * Flies an object toward the screen point that MovingTargetMark recorded for a mark type, and
 * destroys the object once the given time has passed.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Quests.View
{
    public class MovingObjectView : MonoBehaviour
    {
        private Coroutine _moveToCoroutine;
        private const float DEVIATION_POWER = 25f;
        
        private void StopMoveCoroutine()
        {
            if (_moveToCoroutine is not null)
            {
                StopCoroutine(_moveToCoroutine);
            }
        }
        
        private IEnumerator MoveToCoroutine(Vector2 targetPosition, float time)
        {
            var deviation = Vector3.down * DEVIATION_POWER;
            var percent = 0.0f;
            while (percent < 1)
            {
                // percent rises by deltaTime/time each frame, and each frame lerps from the
                // current position by that growing fraction, so the motion eases into the target.
                // A downward offset of 25 is added every frame and fades to zero once percent
                // reaches one third.
                percent += Time.deltaTime / time;
                transform.position = Vector2.Lerp(transform.position, targetPosition, percent);
                transform.position += deviation;
                deviation = Vector3.Lerp(deviation, Vector3.zero, percent * 3);
                yield return null;
            }
        }

        public void MoveAndDestroy(TargetMarkType markType, float time)
        {
            Destroy(gameObject, time);
            StopMoveCoroutine();
            // The dictionary indexer throws KeyNotFoundException if no mark of this type has run
            // Start yet.
            _moveToCoroutine = StartCoroutine(MoveToCoroutine(MovingTargetMark.markMaper[markType], time));
        }
    }
}
