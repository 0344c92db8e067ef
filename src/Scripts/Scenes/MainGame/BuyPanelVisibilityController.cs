/*
 * Closes every panel in the Inspector-assigned list that is currently shown, and skips the hidden
 * ones.
 */
using Assets.Scripts.UI;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Scenes.MainGame
{
    public class BuyPanelVisibilityController : MonoBehaviour
    {
        [SerializeField]
        private MessageBoxBase[] _panels;

        public void Cleanup()
        {
            foreach (var panel in _panels.Where(p => p.IsShown))
            {
                panel.Close();
            }
        }
    }
}
