/*
 * One GUI button asks the injected user info provider to fetch the profile, passing false.
 * Whatever the provider does with the answer happens outside this component.
 */
using Assets.Scripts.Network.DataProviders;
using UnityEngine;
using Zenject;

namespace Assets.Scenes.Test
{
    public class UserInfoUpdater : MonoBehaviour
    {
        private IAsyncUserInfoProvider _userInfoProvider;

        [Inject]
        private void Init(IAsyncUserInfoProvider userInfoProvider)
        {
            _userInfoProvider = userInfoProvider;
        }
        
        void OnGUI()
        {
            if (GUILayout.Button("Update user info"))
            {
                _userInfoProvider.GetUserProfile(false);
            }
        }
    }
}
