/*
 * Shows one achievement card and its tooltip. SetData copies a UserAchievement into the view: the
 * badge, goal and current amounts go through the properties, the title and description are
 * localized, and the icon and background sprites load from the "achievement_sprites" bundle. Each
 * state property refreshes the controls through UpdateVisuals, which switches between the
 * placeholder and the achievement, shows the badge and progress bar, and sets whether the button
 * can be clicked. A click raises onClick with the achievement id and then shows a rich-text
 * tooltip built from the same title and description. Init must run before SetData whenever an icon
 * or background image is assigned.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Scenes.Lobby
{
    public class AchievementView : MonoBehaviour
    {
        /// <summary>
        /// When false, the placeholder is shown instead of the achievement, the badge and progress
        /// bar stay hidden, and the button cannot be clicked.
        /// </summary>
        [SerializeField] bool _isEnabled = false;
        [SerializeField] bool _showProgress = false;
        /// <summary>
        /// Passed to ProgressBar.StartAnimation by StartProgressAnimation.
        /// </summary>
        [SerializeField] float progressAnimationDuration = 0;
        [SerializeField] bool _showBadge = false;
        [SerializeField] int _currentAmount = 0;
        [SerializeField] int _goalAmount = 0;
        /// <summary>
        /// ShowTooltip reads this anchor's position, so it must be assigned whenever a TooltipView
        /// is set.
        /// </summary>
        [SerializeField] RectTransform _tooltipAnchor = null;

        [Header("ToolTip")]
        [SerializeField] int _tooltipTitleSize = 50;
        /// <summary>
        /// ToHtmlStringRGB drops alpha, so only the RGB part of these tooltip colors reaches the
        /// markup.
        /// </summary>
        [SerializeField] Color _tooltipTitleColor = new Color32(0, 0, 194, 255);
        [SerializeField] int _tooltipTextSize = 40;
        [SerializeField] Color _tooltipTextColor = new Color32(100, 100, 100, 255);
        [SerializeField] int _tooltipWidth = 500;

        [Header("Controls")]

        [SerializeField] GameObject _placeholder = null;
        [SerializeField] GameObject _achievement = null;
        [SerializeField] GameObject _badge = null;
        [SerializeField] ProgressBar _progressBar = null;
        [SerializeField] Image _iconImage = null;
        [SerializeField] Image _backgroundImage = null;
        [SerializeField] GrayScaleEffect _grayScale = null;
        [SerializeField] TextMeshProUGUI _titleText = null;
        [SerializeField] TextMeshProUGUI _descriptionText = null;
        [SerializeField] Button _button = null;

        public TooltipView TooltipView { get; set; }
        public AchievementClickedEvent onClick = new AchievementClickedEvent();

        /// <summary>
        /// UpdateVisuals runs only when PropertySetter.SetStruct returns true. The four properties
        /// below follow the same pattern.
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }

            set
            {
                if (PropertySetter.SetStruct(ref _isEnabled, value))
                    UpdateVisuals();
            }
        }

        public bool ShowProgress
        {
            get { return _showProgress; }

            set
            {
                if (PropertySetter.SetStruct(ref _showProgress, value))
                    UpdateVisuals();
            }
        }

        public bool ShowBadge
        {
            get { return _showBadge; }

            set
            {
                if (PropertySetter.SetStruct(ref _showBadge, value))
                    UpdateVisuals();
            }
        }

        public int CurrentAmount
        {
            get { return _currentAmount; }

            set
            {
                if (PropertySetter.SetStruct(ref _currentAmount, value))
                    UpdateVisuals();
            }
        }

        public int GoalAmount
        {
            get { return _goalAmount; }

            set
            {
                if (PropertySetter.SetStruct(ref _goalAmount, value))
                    UpdateVisuals();
            }
        }

        AssetBundleService _assetBundleService;

        [Zenject.Inject]
        void Init(AssetBundleService assetBundleService)
        {
            _assetBundleService = assetBundleService;
        }

        /// <summary>
        /// The click listener is attached only when a button is assigned.
        /// </summary>
        void Awake()
        {
            if (_button != null)
                _button.onClick.AddListener(OnButtonClicked);
        }

        /// <summary>
        /// The id is raised only after SetData has supplied data. The tooltip is attempted on every
        /// click, and before SetData its message is empty.
        /// </summary>
        void OnButtonClicked()
        {
            if (_info != null)
                onClick.Invoke(_info.Id);

            ShowTooltip();
        }

        void ShowTooltip()
        {
            if (TooltipView == null)
                return;

            // Width and message are set before positioning and showing, so the tooltip opens with
            // the new content.
            TooltipView.Width = _tooltipWidth;
            TooltipView.Message = FormatTooltipMessage();
            TooltipView.SetPosition(_tooltipAnchor.position);
            TooltipView.Show();
        }

        UserAchievement _info;

        /// <summary>
        /// Badge and amounts go through the properties, so each changed value triggers its own
        /// UpdateVisuals; up to three refreshes can happen here. IsEnabled and ShowProgress are not
        /// touched.
        /// </summary>
        public void SetData(UserAchievement achievement)
        {
            _info = achievement;

            ShowBadge = achievement.IsNew;
            GoalAmount = achievement.GoalAmount;
            CurrentAmount = achievement.CurrentAmount;

            if (_titleText != null)
                _titleText.text = GetAchievementTitle(_info);

            if (_descriptionText != null)
                _descriptionText.text = GetAchievementDescription(_info);

            // The asset bundle service comes from Init; it is used only when the matching image is
            // assigned.
            if (_iconImage != null)
                _assetBundleService.LoadSpriteToImage(_iconImage, "achievement_sprites", _info.IconId);

            if (_backgroundImage != null)
                _assetBundleService.LoadSpriteToImage(_backgroundImage, "achievement_sprites", _info.BackgroundId);

            // Fully gray (1) only for an achievement that is not completed and is at its first
            // stage. For example, Completed false with IsFirstStage true gives 1, and Completed
            // true gives 0.
            if (_grayScale != null)
                _grayScale.EffectAmount = _info.Completed == false && _info.IsFirstStage == true ? 1 : 0;
        }

        /// <summary>
        /// Animates the bar whose MaxValue and Value were last set in UpdateVisuals.
        /// </summary>
        public void StartProgressAnimation()
        {
            if (_progressBar != null)
                _progressBar.StartAnimation(progressAnimationDuration);
        }

        /// <summary>
        /// With title size 50 and color (0,0,194), the first part reads
        /// "&lt;size=50&gt;&lt;color=#0000C2&gt;title&lt;/color&gt;&lt;/size&gt;", followed by
        /// "&lt;br&gt;" and the description in the text size and color.
        /// </summary>
        string FormatTooltipMessage()
        {
            if (_info == null)
                return string.Empty;

            return string.Format("<size={0}><color=#{1}>{2}</color></size><br><size={3}><color=#{4}>{5}</color></size>",
                    _tooltipTitleSize,
                    ColorUtility.ToHtmlStringRGB(_tooltipTitleColor),
                    GetAchievementTitle(_info),
                    _tooltipTextSize,
                    ColorUtility.ToHtmlStringRGB(_tooltipTextColor),
                    GetAchievementDescription(_info));
        }

        static string GetAchievementTitle(UserAchievement info)
        {
            return I2.Loc.LocalizationManager.GetTranslation(info.TitleId);
        }

        /// <summary>
        /// The translated description is a format string; its {0} receives GoalAmount formatted
        /// with NumberFormatter.Delimited.
        /// </summary>
        static string GetAchievementDescription(UserAchievement info)
        {
            return string.Format(I2.Loc.LocalizationManager.GetTranslation(info.DescriptionId), NumberFormatter.Delimited.Format(info.GoalAmount));
        }

        /// <summary>
        /// Placeholder and achievement are toggled to opposite states. The progress bar gets the
        /// amounts even while it is hidden, so showing it later needs no extra refresh.
        /// </summary>
        void UpdateVisuals()
        {
            if (_placeholder != null)
                _placeholder.gameObject.SetActive(!_isEnabled);

            if (_achievement != null)
                _achievement.gameObject.SetActive(_isEnabled);

            if (_badge != null)
                _badge.gameObject.SetActive(_isEnabled && _showBadge);

            if (_progressBar != null)
            {
                _progressBar.gameObject.SetActive(_isEnabled && _showProgress);
                _progressBar.MaxValue = _goalAmount;
                _progressBar.Value = _currentAmount;
            }

            if (_button != null)
            {
                _button.interactable = _isEnabled;
            }
        }
    }
}
