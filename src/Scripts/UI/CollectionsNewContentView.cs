/*
 * Shows a badge with the number of newly unlocked tiles reported by the new-content watcher. It
 * subscribes to the watcher when injected and unsubscribes on destroy.
 */
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Scenes;
using System.Linq;
using TMPro;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.UI
{
    public class CollectionsNewContentView : MonoBehaviour
    {
        [SerializeField]
        private GameObject _newContentObject;

        [SerializeField]
        private TextMeshProUGUI _countText;

        private INewContentWatcher _newContentWatcher;

        [Inject]
        private void Init(INewContentWatcher newContentWatcher)
        {
            _newContentWatcher = newContentWatcher;
            _newContentWatcher.ContentStatusUpdated += NewContentWatcherOnContentStatusUpdated;
        }

        private void NewContentWatcherOnContentStatusUpdated(object sender, ResourcesUnlockStatusUpdatedArgs args)
        {
            // A null list leaves both the badge and the count text as they were.
            if (args.UnlockedTiles == null)
            {
                return;
            }

            // Count() walks the whole sequence; e.g. three tiles show "3" with the badge active,
            // while zero shows "0" with the badge hidden.
            int numberOfUnlockedResources = args.UnlockedTiles.Count();
            _countText.text = numberOfUnlockedResources.ToString();
            _newContentObject.SetActive(numberOfUnlockedResources > 0);
        }

        private void OnDestroy()
        {
            if (_newContentWatcher != null)
            {
                _newContentWatcher.ContentStatusUpdated -= NewContentWatcherOnContentStatusUpdated;
                // Clearing the reference makes any later OnDestroy call do nothing.
                _newContentWatcher = null;
            }
        }
    }
}
