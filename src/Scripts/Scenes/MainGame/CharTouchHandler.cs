/*
 * Button variant that fires onClick on pointer down; OnPointerClick is emptied so a tap doesn't
 * fire twice.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Scenes.MainGame
{
    public class CharTouchHandler : Button
    {
        public override void OnPointerDown(PointerEventData eventData)
        {
            if (IsInteractable())
            {         
                onClick.Invoke();
            }
        }
        
        public override void OnPointerClick(PointerEventData eventData)
        {
        }      
    }
}
