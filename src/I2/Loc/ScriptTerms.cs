/*
 * Declares a static class of string constants in which every value is spelled exactly like its
 * field name, so code can name an entry key through a compile-checked identifier instead of a
 * literal. Nothing here runs or holds state: there are no methods, no initialization order and
 * nothing shared at run time. Related keys share a prefix and end in a tier, index or role suffix.
 * Entries up to yellow are in ordinal alphabetical order; the entries after it follow no order.
 */
namespace I2.Loc
{
	/// <summary>
	/// Being static, the class cannot be instantiated and serves only as a scope for the names.
	/// Each field is a const, so its string is copied into every call site at compile time: a
	/// changed value reaches another assembly only once that assembly is rebuilt. Because they are
	/// constants, the fields can also stand in switch case labels and attribute arguments, where a
	/// static readonly string would not compile.
	/// </summary>
	public static class ScriptTerms
	{
		/// <summary>
		/// Achievement keys come in families with size suffixes, and the sets differ per family:
		/// game, gold and win have l, m, s and xl; intelligence adds xxl; video stops at l. Joining
		/// a family name and a tier, such as achievement_video_ plus xl, produces a key with no
		/// constant here. Suffixes sort as text, so l precedes m, s and xl instead of following
		/// size.
		/// </summary>
		public const string achievement_game_city = "achievement_game_city";
		public const string achievement_game_city_description = "achievement_game_city_description";
		public const string achievement_game_description = "achievement_game_description";
		public const string achievement_game_friend = "achievement_game_friend";
		public const string achievement_game_friend_description = "achievement_game_friend_description";
		public const string achievement_game_l = "achievement_game_l";
		public const string achievement_game_m = "achievement_game_m";
		public const string achievement_game_s = "achievement_game_s";
		public const string achievement_game_xl = "achievement_game_xl";
		/// <summary>
		/// Each tiered family carries a single _description key rather than one per tier, for
		/// example achievement_gold_description beside the four gold tiers.
		/// </summary>
		public const string achievement_gold_description = "achievement_gold_description";
		public const string achievement_gold_l = "achievement_gold_l";
		public const string achievement_gold_m = "achievement_gold_m";
		public const string achievement_gold_s = "achievement_gold_s";
		public const string achievement_gold_xl = "achievement_gold_xl";
		public const string achievement_intelligence_description = "achievement_intelligence_description";
		public const string achievement_intelligence_l = "achievement_intelligence_l";
		public const string achievement_intelligence_m = "achievement_intelligence_m";
		public const string achievement_intelligence_s = "achievement_intelligence_s";
		public const string achievement_intelligence_xl = "achievement_intelligence_xl";
		/// <summary>
		/// Intelligence is the only family reaching xxl, giving it five tier keys against four for
		/// game, gold and win and three for video.
		/// </summary>
		public const string achievement_intelligence_xxl = "achievement_intelligence_xxl";
		/// <summary>
		/// Powerup achievements pair each of hint, letter, spy and time with a _description key.
		/// Other families name their powerup keys with different words (idea and key in the
		/// game_dialog_buypowerups keys, help and key in the shop keys), so one suffix cannot be
		/// appended to every prefix.
		/// </summary>
		public const string achievement_powerup_hint = "achievement_powerup_hint";
		public const string achievement_powerup_hint_description = "achievement_powerup_hint_description";
		public const string achievement_powerup_letter = "achievement_powerup_letter";
		public const string achievement_powerup_letter_description = "achievement_powerup_letter_description";
		public const string achievement_powerup_spy = "achievement_powerup_spy";
		public const string achievement_powerup_spy_description = "achievement_powerup_spy_description";
		public const string achievement_powerup_time = "achievement_powerup_time";
		public const string achievement_powerup_time_description = "achievement_powerup_time_description";
		public const string achievement_social = "achievement_social";
		public const string achievement_social_description = "achievement_social_description";
		public const string achievement_tile = "achievement_tile";
		public const string achievement_tile_description = "achievement_tile_description";
		public const string achievement_video_description = "achievement_video_description";
		public const string achievement_video_l = "achievement_video_l";
		public const string achievement_video_m = "achievement_video_m";
		public const string achievement_video_s = "achievement_video_s";
		public const string achievement_win_description = "achievement_win_description";
		public const string achievement_win_l = "achievement_win_l";
		public const string achievement_win_m = "achievement_win_m";
		public const string achievement_win_s = "achievement_win_s";
		public const string achievement_win_xl = "achievement_win_xl";
		/// <summary>
		/// Word achievements use descriptive suffixes (big, huge_one, small, wordmaster) instead of
		/// size letters, each with its own _description key.
		/// </summary>
		public const string achievement_word_big = "achievement_word_big";
		public const string achievement_word_big_description = "achievement_word_big_description";
		public const string achievement_word_huge_one = "achievement_word_huge_one";
		public const string achievement_word_huge_one_description = "achievement_word_huge_one_description";
		public const string achievement_word_small = "achievement_word_small";
		public const string achievement_word_small_description = "achievement_word_small_description";
		public const string achievement_word_wordmaster = "achievement_word_wordmaster";
		public const string achievement_word_wordmaster_description = "achievement_word_wordmaster_description";
		/// <summary>
		/// These keys start with achievements_ and therefore sort after every achievement_ key: at
		/// the twelfth character, underscore (0x5F) is lower than s (0x73).
		/// </summary>
		public const string achievements_dialog_caption_incremental = "achievements_dialog_caption_incremental";
		public const string achievements_dialog_caption_regular = "achievements_dialog_caption_regular";
		public const string achievements_dialog_caption_share = "achievements_dialog_caption_share";
		/// <summary>
		/// Short keys such as blue and brown_wood carry no group prefix, so similar ones sit apart
		/// wherever alphabetical order places them, from blue here to yellow at the end of the
		/// sorted run.
		/// </summary>
		public const string blue = "blue";
		public const string brown_wood = "brown_wood";
		public const string butt_claim = "butt_claim";
		/// <summary>
		/// Six numbered chat keys run from 1 to 6; concatenating chat_message_ with a number gives
		/// the same text as these values, but an index of 0 or 7 has no constant.
		/// </summary>
		public const string chat_message_1 = "chat_message_1";
		public const string chat_message_2 = "chat_message_2";
		public const string chat_message_3 = "chat_message_3";
		public const string chat_message_4 = "chat_message_4";
		public const string chat_message_5 = "chat_message_5";
		public const string chat_message_6 = "chat_message_6";
		public const string chat_mute_off = "chat_mute_off";
		public const string chat_mute_on = "chat_mute_on";
		public const string cheese = "cheese";
		/// <summary>
		/// city_butt_play uses the butt form found in many button keys here, while other keys spell
		/// out button (how_to_play_button, freecoins_button_title), so both forms have to be
		/// matched exactly.
		/// </summary>
		public const string city_bet = "city_bet";
		public const string city_butt_play = "city_butt_play";
		public const string city_dialog_rules_explanation = "city_dialog_rules_explanation";
		public const string city_unlock_level = "city_unlock_level";
		public const string cleopatra_gift = "cleopatra_gift";
		/// <summary>
		/// Tile-set title keys cover six names, basic, champion, legend, master, novice and unique,
		/// in alphabetical order only. collections_title_tilesset without a suffix is a separate
		/// key, and collections_tilesset_collect in the unsorted tail uses a different prefix.
		/// </summary>
		public const string collections_butt_choose = "collections_butt_choose";
		public const string collections_category_name_tables = "collections_category_name_tables";
		public const string collections_category_name_tiles = "collections_category_name_tiles";
		public const string collections_title_main = "collections_title_main";
		public const string collections_title_tilesset = "collections_title_tilesset";
		public const string collections_title_tilesset_basic = "collections_title_tilesset_basic";
		public const string collections_title_tilesset_champion = "collections_title_tilesset_champion";
		public const string collections_title_tilesset_legend = "collections_title_tilesset_legend";
		public const string collections_title_tilesset_master = "collections_title_tilesset_master";
		public const string collections_title_tilesset_novice = "collections_title_tilesset_novice";
		public const string collections_title_tilesset_unique = "collections_title_tilesset_unique";
		public const string dark_wood = "dark_wood";
		/// <summary>
		/// Error dialog keys mostly split into _title and _explanation; button keys end in _button
		/// for coinsgemsout but in _butt for coinsout and connectionfailed, so the suffix cannot be
		/// assumed from one dialog to the next.
		/// </summary>
		public const string error_dialog_accountbanned_explanation = "error_dialog_accountbanned_explanation";
		public const string error_dialog_accountbanned_title = "error_dialog_accountbanned_title";
		public const string error_dialog_bsod_explanation = "error_dialog_bsod_explanation";
		public const string error_dialog_bsod_title = "error_dialog_bsod_title";
		/// <summary>
		/// The hard and soft variants each have their own full set of button, explanation and title
		/// keys.
		/// </summary>
		public const string error_dialog_coinsgemsout_hard_button = "error_dialog_coinsgemsout_hard_button";
		public const string error_dialog_coinsgemsout_hard_explanation = "error_dialog_coinsgemsout_hard_explanation";
		public const string error_dialog_coinsgemsout_hard_title = "error_dialog_coinsgemsout_hard_title";
		public const string error_dialog_coinsgemsout_soft_button = "error_dialog_coinsgemsout_soft_button";
		public const string error_dialog_coinsgemsout_soft_explanation = "error_dialog_coinsgemsout_soft_explanation";
		public const string error_dialog_coinsgemsout_soft_title = "error_dialog_coinsgemsout_soft_title";
		public const string error_dialog_coinsout_butt = "error_dialog_coinsout_butt";
		public const string error_dialog_coinsout_explanation = "error_dialog_coinsout_explanation";
		public const string error_dialog_coinsout_title = "error_dialog_coinsout_title";
		public const string error_dialog_connectionfailed_butt = "error_dialog_connectionfailed_butt";
		public const string error_dialog_connectionfailed_explanation = "error_dialog_connectionfailed_explanation";
		public const string error_dialog_connectionfailed_title = "error_dialog_connectionfailed_title";
		public const string error_dialog_loading_explanation = "error_dialog_loading_explanation";
		public const string error_dialog_loading_title = "error_dialog_loading_title";
		public const string error_dialog_purchasefailed_explanation = "error_dialog_purchasefailed_explanation";
		public const string error_dialog_purchasefailed_title = "error_dialog_purchasefailed_title";
		/// <summary>
		/// The explanation and title keys of this dialog do not share the same middle text, so each
		/// must be referenced through its own constant; swapping the last word of one does not
		/// yield the other.
		/// </summary>
		public const string error_dialog_sessiobexpired_explanation = "error_dialog_sessiobexpired_explanation";
		public const string error_dialog_sessionexpired_title = "error_dialog_sessionexpired_title";
		public const string error_dialog_versionexpired_explanation = "error_dialog_versionexpired_explanation";
		public const string error_dialog_versionexpired_title = "error_dialog_versionexpired_title";
		/// <summary>
		/// Two video dialogs exist, the plain pair and the video_not_available pair; alphabetical
		/// order interleaves them, placing error_dialog_video_title after the not_available keys.
		/// </summary>
		public const string error_dialog_video_explanation = "error_dialog_video_explanation";
		public const string error_dialog_video_not_available_explanation = "error_dialog_video_not_available_explanation";
		public const string error_dialog_video_not_available_title = "error_dialog_video_not_available_title";
		public const string error_dialog_video_title = "error_dialog_video_title";
		/// <summary>
		/// exit_ and exitcurrentgame_ are distinct groups; exit_ comes first because underscore
		/// (0x5F) sorts below c (0x63).
		/// </summary>
		public const string exit_dialog_butt_no = "exit_dialog_butt_no";
		public const string exit_dialog_butt_yes = "exit_dialog_butt_yes";
		public const string exit_dialog_explanation = "exit_dialog_explanation";
		public const string exit_dialog_title = "exit_dialog_title";
		public const string exitcurrentgame_dialog_explanation = "exitcurrentgame_dialog_explanation";
		public const string exitcurrentgame_dialog_title = "exitcurrentgame_dialog_title";
		/// <summary>
		/// Like every field here, the value is the literal text fb_preview_image_url and contains
		/// no address.
		/// </summary>
		public const string fb_preview_image_url = "fb_preview_image_url";
		public const string findingopponent_message_hello = "findingopponent_message_hello";
		public const string findingopponent_message_iamin = "findingopponent_message_iamin";
		public const string findingopponent_message_ready = "findingopponent_message_ready";
		/// <summary>
		/// The free-coins dialog has six explanation variants: the plain one plus backlater,
		/// backlater_timer, videohint, videonomore and videonow. This class holds no logic for
		/// choosing between them.
		/// </summary>
		public const string freecoins_button_title = "freecoins_button_title";
		public const string freecoins_dialog_explanation = "freecoins_dialog_explanation";
		public const string freecoins_dialog_explanation_backlater = "freecoins_dialog_explanation_backlater";
		public const string freecoins_dialog_explanation_backlater_timer = "freecoins_dialog_explanation_backlater_timer";
		public const string freecoins_dialog_explanation_videohint = "freecoins_dialog_explanation_videohint";
		public const string freecoins_dialog_explanation_videonomore = "freecoins_dialog_explanation_videonomore";
		public const string freecoins_dialog_explanation_videonow = "freecoins_dialog_explanation_videonow";
		public const string freecoins_dialog_title = "freecoins_dialog_title";
		public const string game_caption_bravo = "game_caption_bravo";
		public const string game_caption_excellent = "game_caption_excellent";
		public const string game_caption_finalcountdown = "game_caption_finalcountdown";
		public const string game_caption_intelligence = "game_caption_intelligence";
		public const string game_caption_perfect = "game_caption_perfect";
		public const string game_caption_right = "game_caption_right";
		public const string game_caption_roundnumber = "game_caption_roundnumber";
		public const string game_caption_wholenumber = "game_caption_wholenumber";
		public const string game_caption_wonderfull = "game_caption_wonderfull";
		public const string game_caption_wrong = "game_caption_wrong";
		public const string game_current_round_title = "game_current_round_title";
		/// <summary>
		/// Buy-powerup keys pair a _title_ and an _explanation_ key for each of idea, key, spy and
		/// time, plus a shared _number key. The two error keys differ in their middle word, so each
		/// is reached through its own constant.
		/// </summary>
		public const string game_dialog_buypowerups_erro_explanation = "game_dialog_buypowerups_erro_explanation";
		public const string game_dialog_buypowerups_error_title = "game_dialog_buypowerups_error_title";
		public const string game_dialog_buypowerups_explanation_idea = "game_dialog_buypowerups_explanation_idea";
		public const string game_dialog_buypowerups_explanation_key = "game_dialog_buypowerups_explanation_key";
		public const string game_dialog_buypowerups_explanation_spy = "game_dialog_buypowerups_explanation_spy";
		public const string game_dialog_buypowerups_explanation_time = "game_dialog_buypowerups_explanation_time";
		public const string game_dialog_buypowerups_number = "game_dialog_buypowerups_number";
		public const string game_dialog_buypowerups_title_idea = "game_dialog_buypowerups_title_idea";
		public const string game_dialog_buypowerups_title_key = "game_dialog_buypowerups_title_key";
		public const string game_dialog_buypowerups_title_spy = "game_dialog_buypowerups_title_spy";
		public const string game_dialog_buypowerups_title_time = "game_dialog_buypowerups_title_time";
		public const string gameresults_butt_replay = "gameresults_butt_replay";
		public const string gameresults_message_onemore = "gameresults_message_onemore";
		public const string green = "green";
		/// <summary>
		/// Help keys follow no single numbering: gameplay has 1, 1_0, 1_full, 2, word1, word2 and
		/// word3, timer runs 1 to 3 and intellect 1 to 2. Several gameplay keys sit in the unsorted
		/// tail instead of here.
		/// </summary>
		public const string help_dialog_explanation_gameplay_2 = "help_dialog_explanation_gameplay_2";
		public const string help_dialog_explanation_gameplay_word1 = "help_dialog_explanation_gameplay_word1";
		public const string help_dialog_explanation_intellect_1 = "help_dialog_explanation_intellect_1";
		public const string help_dialog_explanation_intellect_2 = "help_dialog_explanation_intellect_2";
		public const string help_dialog_explanation_powerups_1 = "help_dialog_explanation_powerups_1";
		public const string help_dialog_explanation_powerups_extraletter = "help_dialog_explanation_powerups_extraletter";
		public const string help_dialog_explanation_powerups_hint = "help_dialog_explanation_powerups_hint";
		public const string help_dialog_explanation_powerups_spy = "help_dialog_explanation_powerups_spy";
		public const string help_dialog_explanation_powerups_time = "help_dialog_explanation_powerups_time";
		public const string help_dialog_explanation_scoring = "help_dialog_explanation_scoring";
		public const string help_dialog_explanation_scoring_word = "help_dialog_explanation_scoring_word";
		public const string help_dialog_explanation_timer_1 = "help_dialog_explanation_timer_1";
		public const string help_dialog_explanation_timer_2 = "help_dialog_explanation_timer_2";
		public const string help_dialog_explanation_timer_3 = "help_dialog_explanation_timer_3";
		public const string help_dialog_explanation_vocabulary = "help_dialog_explanation_vocabulary";
		public const string help_dialog_explanation_vocabulary_wordwrong = "help_dialog_explanation_vocabulary_wordwrong";
		public const string help_dialog_title_explanation_1 = "help_dialog_title_explanation_1";
		public const string help_dialog_title_explanation_2 = "help_dialog_title_explanation_2";
		public const string help_dialog_title_explanation_3 = "help_dialog_title_explanation_3";
		public const string help_dialog_title_explanation_word = "help_dialog_title_explanation_word";
		public const string help_dialog_title_gameplay = "help_dialog_title_gameplay";
		public const string help_dialog_title_intellect = "help_dialog_title_intellect";
		public const string help_dialog_title_powerups = "help_dialog_title_powerups";
		public const string help_dialog_title_scoring = "help_dialog_title_scoring";
		public const string help_dialog_title_tiles = "help_dialog_title_tiles";
		public const string help_dialog_title_timer = "help_dialog_title_timer";
		public const string help_dialog_title_vocabulary = "help_dialog_title_vocabulary";
		/// <summary>
		/// Twelve hint keys, 1 through 12, in ordinal text order, so hint_10, hint_11 and hint_12
		/// come before hint_2: at the sixth character 1 sorts below 2. A key built as hint_ plus an
		/// index matches a constant only for 1 to 12.
		/// </summary>
		public const string hint_1 = "hint_1";
		public const string hint_10 = "hint_10";
		public const string hint_11 = "hint_11";
		public const string hint_12 = "hint_12";
		public const string hint_2 = "hint_2";
		public const string hint_3 = "hint_3";
		public const string hint_4 = "hint_4";
		public const string hint_5 = "hint_5";
		public const string hint_6 = "hint_6";
		public const string hint_7 = "hint_7";
		public const string hint_8 = "hint_8";
		public const string hint_9 = "hint_9";
		public const string how_to_play_button = "how_to_play_button";
		public const string intelligence_multiplier = "intelligence_multiplier";
		/// <summary>
		/// The leaderboard_ keys for day, week and total sort before the leaderboards_title_ keys
		/// because underscore (0x5F) sorts below s (0x73); the singular and plural prefixes must be
		/// written as they stand.
		/// </summary>
		public const string leaderboard_day = "leaderboard_day";
		public const string leaderboard_total = "leaderboard_total";
		public const string leaderboard_week = "leaderboard_week";
		public const string leaderboards_title_daily_leader = "leaderboards_title_daily_leader";
		public const string leaderboards_title_global = "leaderboards_title_global";
		public const string leaderboards_title_local = "leaderboards_title_local";
		public const string leaderboards_title_rating = "leaderboards_title_rating";
		/// <summary>
		/// Four loader button keys share the loader_dialog_facebook_butt prefix: the plain one and
		/// variants ending in fb, gps and guest.
		/// </summary>
		public const string loader_dialog_facebook_butt = "loader_dialog_facebook_butt";
		public const string loader_dialog_facebook_butt_fb = "loader_dialog_facebook_butt_fb";
		public const string loader_dialog_facebook_butt_gps = "loader_dialog_facebook_butt_gps";
		public const string loader_dialog_facebook_butt_guest = "loader_dialog_facebook_butt_guest";
		public const string loader_dialog_facebook_explanation = "loader_dialog_facebook_explanation";
		public const string loader_dialog_facebook_explanation2 = "loader_dialog_facebook_explanation2";
		public const string loader_dialog_facebook_title = "loader_dialog_facebook_title";
		/// <summary>
		/// The lobby link dialog has separate title and explanation keys for its error case and a
		/// distinct _linked explanation.
		/// </summary>
		public const string lobby_butt_freecoins = "lobby_butt_freecoins";
		public const string lobby_dialog_facebook_butt_link = "lobby_dialog_facebook_butt_link";
		public const string lobby_dialog_facebook_butt_unlink = "lobby_dialog_facebook_butt_unlink";
		public const string lobby_dialog_facebook_explanation = "lobby_dialog_facebook_explanation";
		public const string lobby_dialog_facebook_explanation_error = "lobby_dialog_facebook_explanation_error";
		public const string lobby_dialog_facebook_explanation_linked = "lobby_dialog_facebook_explanation_linked";
		public const string lobby_dialog_facebook_title = "lobby_dialog_facebook_title";
		public const string lobby_dialog_facebook_title_error = "lobby_dialog_facebook_title_error";
		public const string lobby_playmode_name_playwithfriends = "lobby_playmode_name_playwithfriends";
		public const string lobby_playmode_name_worldleague = "lobby_playmode_name_worldleague";
		/// <summary>
		/// The maintenance_is_in_progress dialog has four keys including _action_link, while
		/// maintenance_notification has only a button and an explanation key and no title key.
		/// </summary>
		public const string maintenance_is_in_progress_dialog_action_link = "maintenance_is_in_progress_dialog_action_link";
		public const string maintenance_is_in_progress_dialog_button = "maintenance_is_in_progress_dialog_button";
		public const string maintenance_is_in_progress_dialog_explanation = "maintenance_is_in_progress_dialog_explanation";
		public const string maintenance_is_in_progress_dialog_title = "maintenance_is_in_progress_dialog_title";
		public const string maintenance_notification_dialog_button = "maintenance_notification_dialog_button";
		public const string maintenance_notification_dialog_explanation = "maintenance_notification_dialog_explanation";
		public const string needopinion_dialog_butt_later = "needopinion_dialog_butt_later";
		public const string needopinion_dialog_butt_now = "needopinion_dialog_butt_now";
		public const string needopinion_dialog_explanation = "needopinion_dialog_explanation";
		public const string needopinion_dialog_title = "needopinion_dialog_title";
		public const string new_achievement_dialog_explanation = "new_achievement_dialog_explanation";
		public const string new_achievement_dialog_title = "new_achievement_dialog_title";
		public const string newlevel_dialog_explanation = "newlevel_dialog_explanation";
		public const string newlevel_dialog_title = "newlevel_dialog_title";
		public const string newplace_dialog_explanation = "newplace_dialog_explanation";
		public const string newplace_dialog_title = "newplace_dialog_title";
		public const string newunlocked_badge_label = "newunlocked_badge_label";
		public const string newunlocked_butt_showme = "newunlocked_butt_showme";
		/// <summary>
		/// Unlock keys name four cities, miami, monaco, paris and vegas; the quest and arena keys
		/// further down use lv, minsk and moscow among others, so one city identifier cannot be
		/// appended to both prefixes.
		/// </summary>
		public const string newunlocked_dialog_city_miami = "newunlocked_dialog_city_miami";
		public const string newunlocked_dialog_city_monaco = "newunlocked_dialog_city_monaco";
		public const string newunlocked_dialog_city_paris = "newunlocked_dialog_city_paris";
		public const string newunlocked_dialog_city_vegas = "newunlocked_dialog_city_vegas";
		public const string newunlocked_dialog_explanation_city = "newunlocked_dialog_explanation_city";
		public const string newunlocked_dialog_explanation_table = "newunlocked_dialog_explanation_table";
		public const string newunlocked_dialog_explanation_tile = "newunlocked_dialog_explanation_tile";
		public const string newunlocked_dialog_title = "newunlocked_dialog_title";
		public const string newversion_dialog_butt = "newversion_dialog_butt";
		public const string newversion_dialog_explanation = "newversion_dialog_explanation";
		public const string newversion_dialog_title = "newversion_dialog_title";
		public const string ocean_mystery = "ocean_mystery";
		public const string orange = "orange";
		public const string player_self = "player_self";
		/// <summary>
		/// Private-arena keys cover create, join and start, with separate error title and
		/// explanation pairs for join and start; private_arena_create_or_join is its own key.
		/// </summary>
		public const string private_arena_create = "private_arena_create";
		public const string private_arena_create_or_join = "private_arena_create_or_join";
		public const string private_arena_description = "private_arena_description";
		public const string private_arena_hint = "private_arena_hint";
		public const string private_arena_join = "private_arena_join";
		public const string private_arena_join_description = "private_arena_join_description";
		public const string private_arena_join_error_explanation = "private_arena_join_error_explanation";
		public const string private_arena_join_error_title = "private_arena_join_error_title";
		public const string private_arena_join_title = "private_arena_join_title";
		public const string private_arena_start_error_explanation = "private_arena_start_error_explanation";
		public const string private_arena_start_error_title = "private_arena_start_error_title";
		public const string private_arena_title = "private_arena_title";
		public const string prize_pool = "prize_pool";
		public const string red = "red";
		public const string roundresults_title = "roundresults_title";
		public const string sapphire = "sapphire";
		/// <summary>
		/// Settings dialog buttons use the _butt_ form; settings_collected, settings_rateus and
		/// settings_support in the unsorted tail have no dialog_butt part, so settings_rateus and
		/// settings_dialog_butt_rateus are two different keys.
		/// </summary>
		public const string settings_dialog_butt_help = "settings_dialog_butt_help";
		public const string settings_dialog_butt_howtoplay = "settings_dialog_butt_howtoplay";
		public const string settings_dialog_butt_policy = "settings_dialog_butt_policy";
		public const string settings_dialog_butt_rateus = "settings_dialog_butt_rateus";
		public const string settings_dialog_butt_version = "settings_dialog_butt_version";
		public const string settings_dialog_title = "settings_dialog_title";
		public const string settings_language_dialog_explanation = "settings_language_dialog_explanation";
		public const string settings_language_dialog_intellect = "settings_language_dialog_intellect";
		public const string settings_language_dialog_title = "settings_language_dialog_title";
		public const string share_code_message = "share_code_message";
		public const string share_it = "share_it";
		/// <summary>
		/// Shop powerup keys use help, key, spy and time, each with an _info_ and a _title_ key;
		/// shop_powerup_amount_info is separate and carries no powerup name.
		/// </summary>
		public const string shop_caption_powerups_number = "shop_caption_powerups_number";
		public const string shop_caption_purchasebonus = "shop_caption_purchasebonus";
		public const string shop_caption_save = "shop_caption_save";
		public const string shop_category_title_gems = "shop_category_title_gems";
		public const string shop_category_title_gold = "shop_category_title_gold";
		public const string shop_category_title_powerups = "shop_category_title_powerups";
		public const string shop_powerup_amount_info = "shop_powerup_amount_info";
		public const string shop_powerup_info_help = "shop_powerup_info_help";
		public const string shop_powerup_info_key = "shop_powerup_info_key";
		public const string shop_powerup_info_spy = "shop_powerup_info_spy";
		public const string shop_powerup_info_time = "shop_powerup_info_time";
		public const string shop_powerup_title_help = "shop_powerup_title_help";
		public const string shop_powerup_title_key = "shop_powerup_title_key";
		public const string shop_powerup_title_spy = "shop_powerup_title_spy";
		public const string shop_powerup_title_time = "shop_powerup_title_time";
		/// <summary>
		/// Special-offer titles bank, bestfriend, luckyfive, treasure and winmix each have a _motto
		/// companion, while bonus, discount, limit and time do not, so appending _motto to a title
		/// key reaches a constant only for those five.
		/// </summary>
		public const string specoffer_pattern_time = "specoffer_pattern_time";
		public const string specoffer_title_bank = "specoffer_title_bank";
		public const string specoffer_title_bank_motto = "specoffer_title_bank_motto";
		public const string specoffer_title_bestfriend = "specoffer_title_bestfriend";
		public const string specoffer_title_bestfriend_motto = "specoffer_title_bestfriend_motto";
		public const string specoffer_title_bonus = "specoffer_title_bonus";
		public const string specoffer_title_discount = "specoffer_title_discount";
		public const string specoffer_title_limit = "specoffer_title_limit";
		public const string specoffer_title_luckyfive = "specoffer_title_luckyfive";
		public const string specoffer_title_luckyfive_motto = "specoffer_title_luckyfive_motto";
		public const string specoffer_title_time = "specoffer_title_time";
		public const string specoffer_title_treasure = "specoffer_title_treasure";
		public const string specoffer_title_treasure_motto = "specoffer_title_treasure_motto";
		public const string specoffer_title_winmix = "specoffer_title_winmix";
		public const string specoffer_title_winmix_motto = "specoffer_title_winmix_motto";
		public const string start = "start";
		public const string store_app_name = "store_app_name";
		public const string table = "table";
		/// <summary>
		/// tournament_awards and tournament_end_dialog_awards are separate keys; the
		/// tournament_rules_dialog keys sit in the unsorted tail.
		/// </summary>
		public const string tournament_awards = "tournament_awards";
		public const string tournament_end_dialog_awards = "tournament_end_dialog_awards";
		public const string tournament_end_dialog_explanation = "tournament_end_dialog_explanation";
		public const string tournament_end_dialog_title = "tournament_end_dialog_title";
		public const string tournament_enter_dialog_explanation = "tournament_enter_dialog_explanation";
		public const string tournament_enter_dialog_title = "tournament_enter_dialog_title";
		public const string tournament_title = "tournament_title";
		/// <summary>
		/// wins_streak and wins_streak_current are separate keys, and words_guessed sorts after the
		/// wins_ keys because i precedes o.
		/// </summary>
		public const string userprofile_caption_achievements = "userprofile_caption_achievements";
		public const string userprofile_caption_current_tile = "userprofile_caption_current_tile";
		public const string userprofile_caption_intellect = "userprofile_caption_intellect";
		public const string userprofile_caption_moneygain = "userprofile_caption_moneygain";
		public const string userprofile_caption_place = "userprofile_caption_place";
		public const string userprofile_caption_rating = "userprofile_caption_rating";
		public const string userprofile_caption_tournament_rewards = "userprofile_caption_tournament_rewards";
		public const string userprofile_caption_wins = "userprofile_caption_wins";
		public const string userprofile_caption_wins_streak = "userprofile_caption_wins_streak";
		public const string userprofile_caption_wins_streak_current = "userprofile_caption_wins_streak_current";
		public const string userprofile_caption_words_guessed = "userprofile_caption_words_guessed";
		public const string white = "white";
		public const string white_wood = "white_wood";
		/// <summary>
		/// Six difficulty names are numbered from 0 to 5, unlike the hint and chat keys, which
		/// start at 1; an index of 6 or below 0 has no constant, and word_difficulty on its own is
		/// a separate key.
		/// </summary>
		public const string word_difficulty = "word_difficulty";
		public const string word_difficulty_name_0 = "word_difficulty_name_0";
		public const string word_difficulty_name_1 = "word_difficulty_name_1";
		public const string word_difficulty_name_2 = "word_difficulty_name_2";
		public const string word_difficulty_name_3 = "word_difficulty_name_3";
		public const string word_difficulty_name_4 = "word_difficulty_name_4";
		public const string word_difficulty_name_5 = "word_difficulty_name_5";
		public const string word_or = "word_or";
		public const string yellow = "yellow";
		/// <summary>
		/// The sorted run ends above: from here on entries follow no alphabetical order, so a key's
		/// position says nothing about its neighbours and finding one needs a search. Field order
		/// has no effect on the constants, so moving an entry changes nothing for callers.
		/// </summary>
		public const string collections_collected = "collections_collected";
		public const string facebook_dialog_explanation = "facebook_dialog_explanation";
		/// <summary>
		/// Three numbered profit keys, 1 to 3, with no underscore before the digit.
		/// </summary>
		public const string facebook_dialog_profit1 = "facebook_dialog_profit1";
		public const string facebook_dialog_profit2 = "facebook_dialog_profit2";
		public const string facebook_dialog_profit3 = "facebook_dialog_profit3";
		public const string facebook_dialog_title = "facebook_dialog_title";
		/// <summary>
		/// The busy messages are listed 3, 2, 1, in descending order; the digit follows sorrybusy
		/// directly with no separator.
		/// </summary>
		public const string gameresults_message_sorrybusy3 = "gameresults_message_sorrybusy3";
		public const string gameresults_message_sorrybusy2 = "gameresults_message_sorrybusy2";
		public const string gameresults_message_sorrybusy1 = "gameresults_message_sorrybusy1";
		public const string settings_collected = "settings_collected";
		public const string settings_rateus = "settings_rateus";
		public const string settings_support = "settings_support";
		/// <summary>
		/// Participation and places each pair with an _explanation key; reward has an _explanation
		/// and a _hint but no bare reward key.
		/// </summary>
		public const string tournament_rules_dialog_participation = "tournament_rules_dialog_participation";
		public const string tournament_rules_dialog_participation_explanation = "tournament_rules_dialog_participation_explanation";
		public const string tournament_rules_dialog_places = "tournament_rules_dialog_places";
		public const string tournament_rules_dialog_places_explanation = "tournament_rules_dialog_places_explanation";
		public const string tournament_rules_dialog_reward_explanation = "tournament_rules_dialog_reward_explanation";
		public const string tournament_rules_dialog_reward_hint = "tournament_rules_dialog_reward_hint";
		public const string invite_friend_message = "invite_friend_message";
		public const string newlevel_dialog_exlanation2 = "newlevel_dialog_exlanation2";
		/// <summary>
		/// Follow-dialog keys are title, str1, str2 and button; facebook_follow_link below shares
		/// the prefix and, like fb_preview_image_url, holds only its own key text, not an address.
		/// </summary>
		public const string facebook_follow_dialog_title = "facebook_follow_dialog_title";
		public const string facebook_follow_dialog_str2 = "facebook_follow_dialog_str2";
		public const string facebook_follow_dialog_str1 = "facebook_follow_dialog_str1";
		public const string facebook_follow_dialog_button = "facebook_follow_dialog_button";
		public const string collections_tilesset_collect = "collections_tilesset_collect";
		public const string facebook_dialog_button = "facebook_dialog_button";
		public const string facebook_follow_link = "facebook_follow_link";
		/// <summary>
		/// Quest keys are the largest group. The daily arena keys name lv, miami, minsk, moscow,
		/// paris and private, with monaco placed further down, apart from the others.
		/// </summary>
		public const string quest_buy = "quest_buy";
		public const string quest_change_title = "quest_change_title";
		public const string quest_daily_arena_lv = "quest_daily_arena_lv";
		public const string quest_daily_arena_miami = "quest_daily_arena_miami";
		public const string quest_daily_arena_minsk = "quest_daily_arena_minsk";
		public const string quest_daily_arena_moscow = "quest_daily_arena_moscow";
		public const string quest_daily_arena_paris = "quest_daily_arena_paris";
		public const string quest_daily_arena_private = "quest_daily_arena_private";
		public const string quest_daily_dialog_arena = "quest_daily_dialog_arena";
		public const string quest_daily_dialog_complete = "quest_daily_dialog_complete";
		public const string quest_daily_dialog_fail = "quest_daily_dialog_fail";
		public const string quest_daily_dialog_reward = "quest_daily_dialog_reward";
		public const string quest_daily_dialog_reward_take = "quest_daily_dialog_reward_take";
		public const string quest_daily_title = "quest_daily_title";
		public const string quest_enter_game = "quest_enter_game";
		public const string quest_play = "quest_play";
		public const string quest_send_message = "quest_send_message";
		/// <summary>
		/// Word-sending quests exist for 3 to 7 only; quest_send_word_ plus 2 or 8 has no constant.
		/// </summary>
		public const string quest_send_word_3 = "quest_send_word_3";
		public const string quest_send_word_4 = "quest_send_word_4";
		public const string quest_send_word_5 = "quest_send_word_5";
		public const string quest_send_word_6 = "quest_send_word_6";
		public const string quest_send_word_7 = "quest_send_word_7";
		public const string quest_share = "quest_share";
		public const string quest_title = "quest_title";
		public const string quest_watch_video = "quest_watch_video";
		/// <summary>
		/// The weekly titles end in a digit with no underscore, title1 and title2.
		/// </summary>
		public const string quest_weekly_title1 = "quest_weekly_title1";
		public const string quest_weekly_title2 = "quest_weekly_title2";
		public const string quest_win = "quest_win";
		public const string quest_win_series = "quest_win_series";
		/// <summary>
		/// Powerup-use quests name hint, letter, spy and time, the same words as the
		/// achievement_powerup_ keys and unlike the shop or buy-dialog keys, plus a general
		/// quest_use_powerup.
		/// </summary>
		public const string quest_use_hint = "quest_use_hint";
		public const string quest_use_letter = "quest_use_letter";
		public const string quest_use_powerup = "quest_use_powerup";
		public const string quest_use_spy = "quest_use_spy";
		public const string quest_use_time = "quest_use_time";
		public const string quest_timer = "quest_timer";
		public const string quest_timer_with_days = "quest_timer_with_days";
		/// <summary>
		/// Seven _plural keys sit together here; quest_invite_friend_plural, arena_second_plural
		/// and arena_round_plural appear further down.
		/// </summary>
		public const string quest_win_plural = "quest_win_plural";
		public const string quest_amount_plural = "quest_amount_plural";
		public const string quest_crown_plural = "quest_crown_plural";
		public const string quest_game_plural = "quest_game_plural";
		public const string quest_message_plural = "quest_message_plural";
		public const string quest_word_plural = "quest_word_plural";
		public const string quest_trick_plural = "quest_trick_plural";
		/// <summary>
		/// Separators before numbers differ: subtitle_3 has an underscore while subtitle2 and
		/// subtitle1 do not, and descriptions 1 to 4 all have one. So quest_help_subtitle_ plus 1
		/// gives quest_help_subtitle_1, which matches no constant.
		/// </summary>
		public const string quest_help_subtitle_3 = "quest_help_subtitle_3";
		public const string quest_help_subtitle2 = "quest_help_subtitle2";
		public const string quest_help_subtitle1 = "quest_help_subtitle1";
		public const string quest_help_description_4 = "quest_help_description_4";
		public const string quest_help_description_3 = "quest_help_description_3";
		public const string quest_help_description_2 = "quest_help_description_2";
		public const string quest_help_description_1 = "quest_help_description_1";
		public const string google_dialog_explanation = "google_dialog_explanation";
		public const string google_dialog_title = "google_dialog_title";
		public const string player_left = "player_left";
		/// <summary>
		/// Arena keys mix plural forms (second, round), a rounds_and_duration key, and descriptions
		/// for the most_valuable and cumulative score modes, normal bank distribution and the
		/// one_winner case.
		/// </summary>
		public const string arena_second_plural = "arena_second_plural";
		public const string arena_rounds_and_duration = "arena_rounds_and_duration";
		public const string arena_round_plural = "arena_round_plural";
		public const string arena_one_winner_description = "arena_one_winner_description";
		public const string arena_normal_bank_distribution_description = "arena_normal_bank_distribution_description";
		public const string arena_most_valuable_score_mode_description = "arena_most_valuable_score_mode_description";
		public const string arena_cumulative_score_mode_description = "arena_cumulative_score_mode_description";
		/// <summary>
		/// arena_description_friends sits apart from the city descriptions at the end of the class;
		/// those cover lv, miami, minsk, moscow and paris but not monaco, although
		/// quest_daily_arena_monaco exists.
		/// </summary>
		public const string arena_description_friends = "arena_description_friends";
		public const string quest_invite_friend_plural = "quest_invite_friend_plural";
		public const string quest_invite_friend = "quest_invite_friend";
		/// <summary>
		/// These gameplay help keys, 1_0, 1_full and word3, add to the set in the sorted part;
		/// help_dialog_explanation_gameplay_1 and word2 appear only further down.
		/// </summary>
		public const string help_dialog_explanation_gameplay_1_0 = "help_dialog_explanation_gameplay_1_0";
		public const string help_dialog_explanation_gameplay_1_full = "help_dialog_explanation_gameplay_1_full";
		public const string help_dialog_explanation_gameplay_word3 = "help_dialog_explanation_gameplay_word3";
		public const string quest_daily_arena_monaco = "quest_daily_arena_monaco";
		/// <summary>
		/// Playoff tour keys name three stages, quarter_final, semi_final and final, while
		/// game-result keys exist only for the loser and for moving to semi_final or final, so
		/// there is no move_quarter_final key.
		/// </summary>
		public const string arena_playoff_tour_result_description = "arena_playoff_tour_result_description";
		public const string arena_playoff_tour_round_result_description = "arena_playoff_tour_round_result_description";
		public const string arena_extra_point_message = "arena_extra_point_message";
		public const string arena_playoff_tour_final = "arena_playoff_tour_final";
		public const string arena_playoff_tour_quarter_final = "arena_playoff_tour_quarter_final";
		public const string arena_playoff_tour_semi_final = "arena_playoff_tour_semi_final";
		public const string arena_playoff_game_result_loser = "arena_playoff_game_result_loser";
		public const string arena_playoff_game_result_move_final = "arena_playoff_game_result_move_final";
		public const string arena_playoff_game_result_move_semi_final = "arena_playoff_game_result_move_semi_final";
		/// <summary>
		/// The three invite dialog keys have a title, select_all and a button;
		/// invite_friend_message higher up is a separate key with no dialog_ part.
		/// </summary>
		public const string invite_friend_dialog_tittle = "invite_friend_dialog_tittle";
		public const string invite_friend_dialog_select_all = "invite_friend_dialog_select_all";
		public const string invite_friend_dialog_button = "invite_friend_dialog_button";
		public const string help_dialog_explanation_vocabulary_wordorrect = "help_dialog_explanation_vocabulary_wordorrect";
		public const string help_dialog_explanation_gameplay_word2 = "help_dialog_explanation_gameplay_word2";
		public const string help_dialog_explanation_gameplay_1 = "help_dialog_explanation_gameplay_1";
		public const string enter_your_name_description = "enter_your_name_description";
		/// <summary>
		/// The city descriptions close the class; among themselves they run alphabetically from lv
		/// to paris although the surrounding tail does not.
		/// </summary>
		public const string arena_description_lv = "arena_description_lv";
		public const string arena_description_miami = "arena_description_miami";
		public const string arena_description_minsk = "arena_description_minsk";
		public const string arena_description_moscow = "arena_description_moscow";
		public const string arena_description_paris = "arena_description_paris";
	}
}
