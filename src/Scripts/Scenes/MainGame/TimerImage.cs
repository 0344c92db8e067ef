/*
 * Shows one of three sprites on its Image, chosen by the round part that the game timer reports in
 * each PartChanged event. The Start, Middle and Finish sprites are assigned in the inspector.
 */
using Assets.Scripts.Domain;
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    [RequireComponent(typeof(Image))]
    public class TimerImage : MonoBehaviour
    {
        public Sprite Start;
        public Sprite Middle;
        public Sprite Finish;
        
        private GameTimer _timer;
        private Image _image;
        
        /// <summary>
        /// Caches the Image that RequireComponent guarantees, so the handler can swap its sprite.
        /// </summary>
        private void Awake()
        {
            _image = GetComponent<Image>();
        }

        [Inject]
        private void Init(GameTimer gameTimer)
        {
            _timer = gameTimer;
            _timer.PartChanged += TimerOnPartChanged;
        }

        private void TimerOnPartChanged(object sender, TimerPartChangedArgs args)
        {
            switch (args.NewPart)
            {
                case RoundPart.Start:
                    _image.sprite = Start;
                    break;
                case RoundPart.Middle:
                    _image.sprite = Middle;
                    break;
                case RoundPart.Finish:
                    _image.sprite = Finish;
                    break;
                // Any RoundPart value other than the three handled here throws
                // ArgumentOutOfRangeException instead of keeping the previous sprite.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
