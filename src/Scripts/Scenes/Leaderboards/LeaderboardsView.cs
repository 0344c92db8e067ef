/*
 * Shows a leaderboard page with filter controls for statistic type, region and period, and turns
 * user changes to them into public UnityEvents that outside code listens to. SetParams fills the
 * header and filters and stores the player id and guest flag that SetData later passes to every
 * entry view, so it must run before SetData for those values to be correct. SetData clears the
 * list and rebuilds it, creating entries through the injected container so they receive injection.
 * Lock and Unlock toggle whether the filters respond to input.
 */
using System.Collections.Generic;
using Assets.Scripts.Leaderboard.Model;
using Assets.Scripts.UI;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI.Extensions;
using Zenject;

namespace Assets.Scripts.Scenes.Leaderboards
{
    public class LeaderboardsView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _languageText = null;
        [SerializeField] private Switch _statisticTypeSwitch = null;
	    [SerializeField] private Switch _regionSwitch = null;
	    [SerializeField] private LeaderboardPeriodView _periodView = null;
	    [SerializeField] private TextMeshProUGUI _regionText = null;

	    [SerializeField] private DailyLeaderView _dailyLeaderView = null;
	    [SerializeField] private LeaderboardEntryView _playerEntryView = null;

	    [SerializeField] private ScrollSnap _leaderboardScrollSnap = null;
	    [SerializeField] private Transform _leaderboardContentRoot = null;
	    [SerializeField] private GameObject _leaderboardEntryPrefab = null;

	    [System.Serializable]
        public class StatisticChangedEvent : UnityEvent<StatisticType> { }

        [System.Serializable]
        public class RegionChangedEvent : UnityEvent<bool> { }

        [System.Serializable]
        public class PeriodChangedEvent : UnityEvent<PeriodType> { }

        public StatisticChangedEvent OnStatisticTypeChangedEvent = new StatisticChangedEvent();
        public RegionChangedEvent OnRegionChangedEvent = new RegionChangedEvent();
	    public PeriodChangedEvent OnPeriodChangedEvent = new PeriodChangedEvent();


	    private string _playerId;
        private bool _isGuest;
        private StatisticType _statisticType;

        private DiContainer _container;

        [Inject]
        private void Init(DiContainer container)
        {
            _container = container;
        }

	    private void OnStatisticChanged(StatisticType value)
	    {
		    OnStatisticTypeChangedEvent?.Invoke(value);
	    }

	    private void OnRegionChanged(bool local)
	    {
		    // The switch is on for the local region, so the event reports the inverse: true means
		    // global, which matches SetParams setting the switch to !global.
		    OnRegionChangedEvent?.Invoke(!local);
	    }

	    private void OnStatisticTypeSwitchValueChanged(bool value)
	    {
		    // Off maps to Intelligence and on maps to Gold, matching SetParams, which turns the
		    // switch on only for Gold.
		    _statisticType = value ? StatisticType.Gold : StatisticType.Intelligence;
		    OnStatisticChanged(_statisticType);
	    }

	    private void OnPeriodChanged(PeriodType value)
	    {
		    OnPeriodChangedEvent?.Invoke(value);
	    }

	    private void Start()
	    {
		    _statisticTypeSwitch.OnValueChangedEvent.AddListener(OnStatisticTypeSwitchValueChanged);
		    _regionSwitch.OnValueChangedEvent.AddListener(OnRegionChanged);
		    _periodView.onChange.AddListener(OnPeriodChanged);
	    }

        public void SetParams(string playerId, bool isGuest, string locale, string region, StatisticType statisticType, bool global, PeriodType periodType)
        {
            _playerId = playerId;
            _isGuest = isGuest;

            // locale and region must not be null, because calling ToUpper on null throws before
            // any filter is set.
            _languageText.text = locale.ToUpper();
            _regionText.text = $"{ScriptLocalization.leaderboards_title_local}: {region.ToUpper()}";

            _statisticType = statisticType;
            _statisticTypeSwitch.isOn = _statisticType == StatisticType.Gold;

            _regionSwitch.isOn = !global;

            _periodView.Period = periodType;
			
			// Returns the content root to its origin so that a scroll offset left over from the
			// previous list does not carry over.
			_leaderboardContentRoot.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        }

	    public void SetData(LeaderboardInfo data)
	    {
		    // Clear runs first, so a null result leaves the view empty, with both the player and
		    // daily leader views hidden.
		    Clear();

		    if (data == null)
		    {
			    return;
		    }

		    if (data.CurrentPlayer != null)
		    {
			    // CurrentPlayerPlace is zero-based, so place 0 is shown as rank 1.
			    _playerEntryView.SetData(_playerId, _isGuest, _statisticType, data.CurrentPlayerPlace + 1, data.CurrentPlayer, true);
			    _playerEntryView.gameObject.SetActive(true);
		    }

		    if (data.DayLeader != null)
		    {
			    _dailyLeaderView.SetData(_playerId, _isGuest, _statisticType, data.DayLeader);
			    _dailyLeaderView.gameObject.SetActive(true);
		    }

		    if (data.Top != null && data.Top.Count > 0)
		    {
			    CreateLeaderboardItems(data.Top);
				// Any exception from moving the snap to its first page is discarded, and the
				// entries already created stay in place.
				try
				{
					_leaderboardScrollSnap.ChangePage(0);
				}
				catch
				{

				}
			}

	    }

	    public void Clear()
	    {
		    _dailyLeaderView.gameObject.SetActive(false);
		    _playerEntryView.gameObject.SetActive(false);

		    // Destroy removes each child at the end of the frame, so the old entries are still in
		    // the hierarchy when SetData adds new ones in the same call.
		    foreach (Transform item in _leaderboardContentRoot)
		    {
			    Destroy(item.gameObject);
		    }
	    }

		private void CreateLeaderboardItems(IEnumerable<LeaderboardEntry> entries)
		{
			if (entries == null)
			{
				return;
			}

			// Ranks count from 1 in enumeration order, so the third entry in Top is shown as rank
			// 3.
			var i = 1;
			foreach (var entry in entries)
			{
				var entryObj = _container.InstantiatePrefab(_leaderboardEntryPrefab);
				// Passing false for worldPositionStays keeps the prefab's local layout values
				// under the content root instead of preserving its world position.
				entryObj.transform.SetParent(_leaderboardContentRoot, false);
				entryObj.GetComponent<LeaderboardEntryView>().SetData(_playerId, _isGuest, _statisticType, i++, entry);
			}
		}

		/// <summary>
		/// Disables the statistic and region switches and the period view; Unlock reverses each of
		/// these steps.
		/// </summary>
		public void Lock()
		{
			_statisticTypeSwitch.interactable = false;
			_regionSwitch.interactable = false;
			_periodView.Lock();
		}

		public void Unlock()
		{
			_statisticTypeSwitch.interactable = true;
			_regionSwitch.interactable = true;
			_periodView.Unlock();
		}
	}
}
