/*
 * Each button press starts the timer controller assigned in the inspector, using Lenght as the
 * duration (default 10) and StartPos as the starting value.
 */
using Assets.Scripts.UI.Utils;
using UnityEngine;
using Zenject;

namespace Assets.Scenes.Test
{
    public class SimpleTimerTest : MonoBehaviour
    {
        public float Lenght = 10;
        [SerializeField] private SimpleTimerController _timerController;
        public float StartPos;

        void OnGUI()
        {
            if (GUILayout.Button("Start timer"))
            {
                _timerController.StartTimer(Lenght, StartPos);
            }
        }

    }
}
