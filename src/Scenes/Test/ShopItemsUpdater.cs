/*
 * Two GUI buttons, labelled 1 and 2, refresh the user profile and request the shop items through
 * the injected providers. Neither response is handled here.
 */
using Assets.Scripts.Network.DataProviders;
using UnityEngine;
using Zenject;

namespace Assets.Scenes.Test
{
    public class ShopItemsUpdater : MonoBehaviour
    {
        private IShopDataProvider _shopDataProvider;
        private IAsyncUserInfoProvider _userInfoProvider;

        [Inject]
        private void Init(IShopDataProvider shopDataProvider,
            IAsyncUserInfoProvider userInfoProvider)
        {
            _userInfoProvider = userInfoProvider;
            _shopDataProvider = shopDataProvider;
        }
        
        void OnGUI()
        {
            if (GUILayout.Button("1. Update user info"))
            {
                // The false argument is passed unchanged to GetUserProfile; its effect is decided
                // by the provider.
                _userInfoProvider.GetUserProfile(false);
            }

            if (GUILayout.Button("2. Get shop items"))
            {
                _shopDataProvider.GetShopItems();
            }
        }
    }
}
