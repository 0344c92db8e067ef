/*
 * Shows the level-up dialog on demand with a level and reward set in the inspector. The reward is
 * a Money value built from the soft and hard amounts.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Scenes.Lobby;
using UnityEngine;

namespace Assets.Scenes.Test
{
    public class LevelUpMessageBoxTest : MonoBehaviour
    {
        [SerializeField] private LevelUpDialogView _messageBox;
        [SerializeField] private int _level = 1;
        [SerializeField] private int _softAmount = 1000;
        [SerializeField] private int _hardAmount = 10;

        void OnGUI()
        {
            if (GUILayout.Button("Show Level Up Message Box"))
            {
                // If no dialog is assigned in the inspector, the press does nothing instead of
                // throwing.
                if (_messageBox != null)
                {
                    _messageBox.Show(_level, new Money(_softAmount, _hardAmount));
                    
                }
            }
        }
    }
}
