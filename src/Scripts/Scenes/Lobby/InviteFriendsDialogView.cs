/*
 * A dialog that lists friends as rows, instantiated from a prefab through the DI container, where
 * the player selects rows one at a time or with a select-all toggle. Selection lives only in the
 * FriendEntryView components under the content root and is read back from them. Show rebuilds the
 * rows, resets the toggle and preselects the first three rows one frame later. On confirm, the IDs
 * of the selected friends go to the callback given to Show. Close destroys the rows and clears the
 * avatar download queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Services;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Zenject;

namespace Assets.Scripts.Scenes.Lobby
{
    public class InviteFriendsDialogView : MessageBoxBase
    {
        [SerializeField] private Toggle _selectAllToggle;
        [SerializeField] private ScrollSnap _friendsScrollSnap;
        [SerializeField] private Transform _friendsContentRoot;
        [SerializeField] private GameObject _friendEntryPrefab;

        private Action<object> _onConfirm;
        
        private DiContainer _container;
        private IAvatarImageService _avatarImageService;
        
        [Inject]
        private void Init(
            DiContainer container,
            IAvatarImageService avatarImageService)        
        {
            _container = container;
            _avatarImageService = avatarImageService;
        }
        
        private void Start()
        {
            // Changing the toggle, including Show setting it to false, applies the same selection
            // to every row under the content root.
            _selectAllToggle.onValueChanged.AddListener(SelectAll);
        }
        
        public override void Show(object data, Action<object> onConfirm)
        {
            // If the data is not a friend sequence, the dialog does not open and the previous
            // confirm callback is kept.
            var friends = data as IEnumerable<FriendInfo>;
            if (friends == null)
            {
                return;
            }
            _onConfirm = onConfirm;
            ClearItems();
            _selectAllToggle.isOn = false;
            CreateItems(friends);
            // Any exception thrown while resetting the scroll to the first page is ignored so the
            // dialog still opens.
            try
            {
                _friendsScrollSnap.ChangePage(0);
            }
            catch
            {
            }
            Show();
            // Waits one frame because Destroy in ClearItems only takes effect at the end of the
            // frame. Without the wait, Take(3) could pick old rows that are still in the
            // hierarchy.
            StartCoroutine(SelectTop(3));
        }
        
        public override void Close()
        {
            ClearItems();
            // Drops pending avatar downloads for the rows that were just removed.
            _avatarImageService.ClearDownloadQueue();
            base.Close();
        }
        
        private void CreateItems(IEnumerable<FriendInfo> entries)
        {
            if (entries == null)
            {
                return;
            }
            foreach (var entry in entries)
            {
                // Going through the container lets the row prefab receive its own injected
                // dependencies.
                var go = _container.InstantiatePrefab(_friendEntryPrefab);
                go.transform.SetParent(_friendsContentRoot, false);
                var entryView = go.GetComponent<FriendEntryView>();
                entryView.SetData(entry);
            }
        }

        private void ClearItems()
        {
            // Destruction is deferred, so during this frame GetViews still yields these children.
            foreach (Transform child in _friendsContentRoot)
            {
                Destroy(child.gameObject);
            }
        }

        private IEnumerable<FriendEntryView> GetViews()
        {
            foreach (Transform child in _friendsContentRoot)
            {
                var entryView = child.GetComponent<FriendEntryView>();
                if (entryView != null)
                {
                    yield return entryView;
                }
            }
        }

        private IEnumerable<FriendInfo> GetSelectedItems()
        {
            // Evaluated lazily, so it reflects the row selection at the moment of confirm.
            return GetViews().Where(v => v.Selected).Select(v => v.Data);
        }

        private void SelectAll(bool selected)
        {
            foreach (var entryView in GetViews())
            {
                entryView.Selected = selected;
            }
        }

        private IEnumerator SelectTop(int count)
        {
            yield return null;
            foreach (var entryView in GetViews().Take(count))
            {
                entryView.Selected = true;
            }
        }
        
        protected override void OnConfirmed(EventArgs args)
        {
            if (_onConfirm != null)
            {
                // Passes a List of friend IDs, the form the invite controller's callback checks
                // for, before the base confirm handling runs.
                _onConfirm(GetSelectedItems().Select(e => e.Id).ToList());
            }
            base.OnConfirmed(args);
        }
    }
}
