/*
 * Deserializes the pasted JSON into a GameStateSyncDto with Json.NET and builds a
 * GameTimeLineDetector from it, so parsing or detector exceptions show up in the console.
 */
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Scenes.MainGame;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scenes.Test
{
    public class TimeLineDetectorTest : MonoBehaviour
    {
        public string JsonState;
        
        void OnGUI()
        {
            if (GUILayout.Button("Parse json"))
            {
                GameTimeLineDetector detector = new GameTimeLineDetector(JsonConvert.DeserializeObject<GameStateSyncDto>(JsonState));
            }
        }
    }
}
