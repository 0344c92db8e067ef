using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.Collections
{
    /// <summary>
    /// The "new" badge of a tile in the collection: shown while the tile is newly unlocked. The tile is the
    /// TileResourceView nearest this object in its tile prefab.
    /// </summary>
    public class TileNewContentView : MonoBehaviour
    {
        [SerializeField] private GameObject _badge;

        private INewContentWatcher _newContentWatcher;

        [Inject]
        private void Init(INewContentWatcher newContentWatcher)
        {
            _newContentWatcher = newContentWatcher;
        }

        public void UpdateNewContentBadge()
        {
            TileResourceView tileView = null;
            for (Transform current = transform; tileView == null && current != null; current = current.parent)
            {
                tileView = current.GetComponentInChildren<TileResourceView>(true);
            }
            _badge.SetActive(tileView != null && tileView.Data != null
                             && _newContentWatcher.IsNewUnlockedTile(tileView.Data.Info.Id));
        }
    }
}
