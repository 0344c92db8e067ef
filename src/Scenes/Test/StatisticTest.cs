/*
 * On a button press, requests the user's statistics for "ru". When the injected provider raises
 * StatisticReceived, it dumps the result to the log as JSON, or logs an error if the statistic is
 * null.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders;
using UnityEngine;
using Zenject;

namespace Assets.Scenes.Test
{
    public class StatisticTest : MonoBehaviour
    {
        private IStatisticDataProvider _statisticDataProvider;
        
        [Inject]
        private void Init(IStatisticDataProvider statisticDataProvider)
        {
            _statisticDataProvider = statisticDataProvider;
            // The handler is subscribed at injection, so it is in place before any button press.
            _statisticDataProvider.StatisticReceived += OnStatisticReceived;
        }

        private void OnStatisticReceived(object sender, StatisticDataReceivedArgs args)
        {
            UserStatistic userStatistic = args.Statistic;

            if (userStatistic == null)
            {
                Debug.LogError("Statistic is null");
                return;
            }
            
            // JsonUtility only serializes public or [SerializeField] fields of serializable types,
            // so other members of UserStatistic are left out of the dump.
            string json = JsonUtility.ToJson(userStatistic);
            Debug.Log("Stats received:"); 
            Debug.Log(json);
        }

        void OnGUI()
        {
            if (GUILayout.Button("Get statistic"))
            {
                _statisticDataProvider.GetStatistic("ru");
            }
            
        }
    }
}
