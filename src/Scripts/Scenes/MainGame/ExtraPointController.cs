/*
 * Shows a player's extra-point marker and a short message beside it. The marker can appear in
 * place or fly in from another transform; after the flight its bubble animation replays and the
 * message shows for two seconds. A button reopens the message at any time, and enabling or
 * disabling the component resets everything to hidden.
 */
using Assets.Scripts.UI.Utils;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Scenes.MainGame
{
    public class ExtraPointController : MonoBehaviour
    {
        [SerializeField]
        private Button _openMessageButton;
        [SerializeField]
        private BubbleAnimView _extraPointBubbleAnim;
        [SerializeField]
        private GameObject _extraPointGO;
        [SerializeField]
        private ShowHideAnimationHelper _messageAnimationHelper;

        /// <summary>
        /// Handle of the running show-then-hide routine, kept so that a new request can stop it
        /// before starting another.
        /// </summary>
        private Coroutine _showMessageCoroutine;
        
        private const float DELAY_TO_HIDE_MESSAGE = 2f;
        private const float EXTRA_POINT_MOVE_TIME = 0.6f;
        private const float DEVIATION_POWER = 180f;

        #region unity

        /// <summary>
        /// Clear runs on both enable and disable, so the marker and the message start hidden each
        /// time the object is switched on.
        /// </summary>
        private void OnEnable()
        {
            _openMessageButton.onClick.AddListener(OpenMessageHandler);
            Clear();
        }

        private void OnDisable()
        {
            _openMessageButton.onClick.RemoveListener(OpenMessageHandler);
            Clear();
        }

        #endregion
        
        private void Clear()
        {
            StopShowMessageCoroutine();
            HideExtraPoint();
            _messageAnimationHelper.Hide();
        }

        private void StopShowMessageCoroutine()
        {
            if (_showMessageCoroutine != null)
            {
                StopCoroutine(_showMessageCoroutine);
            }
        }

        /// <summary>
        /// Restarting instead of stacking means repeated clicks keep the message up until two
        /// seconds after the last click, rather than letting an earlier routine hide it early.
        /// </summary>
        private void OpenMessageHandler()
        {
            StopShowMessageCoroutine();
            _showMessageCoroutine = StartCoroutine(ShowMessageCoroutine());
        }

        private IEnumerator ShowMessageCoroutine()
        {
            _messageAnimationHelper.Show();
            yield return new WaitForSeconds(DELAY_TO_HIDE_MESSAGE);
            _messageAnimationHelper.Hide();
        }

        private void ExtraPointMoveFinishedHandler(MovingView movingView)
        {
            // Removes only the MovingView component added for this flight and leaves the marker
            // object at its destination.
            Destroy(movingView);

            _extraPointBubbleAnim.PlayAnim();
            OpenMessageHandler();
        }

        public void ShowExtraPoint(Transform startTransform)
        {
            ShowExtraPoint();
            // The marker is placed at the start position before MovingView is attached, so the
            // flight begins there and ends at this controller's own transform after 0.6 seconds.
            _extraPointGO.transform.position = startTransform.position;
            _extraPointGO.gameObject.AddComponent<MovingView>()
                .MoveTo(transform, EXTRA_POINT_MOVE_TIME, DEVIATION_POWER, ExtraPointMoveFinishedHandler);
        }

        public void ShowExtraPoint()
        {
            _extraPointGO.gameObject.SetActive(true);
            _extraPointBubbleAnim.PlayAnim();
        }

        public void HideExtraPoint()
        {
            _extraPointGO.gameObject.SetActive(false);
        }
    }
}
