/*
 * Exposes translated UI text as static read-only properties. Each one is an expression-bodied
 * getter that passes the ScriptTerms member of the same name to
 * LocalizationManager.GetTranslation, so every read is a fresh lookup in whatever language is
 * current at that moment. The class holds no state and has no setup call of its own; the language
 * and the translation data come from LocalizationManager alone. Each term is referenced by a
 * compile-time member, so removing one from ScriptTerms breaks the build here rather than failing
 * at run time.
 */
namespace I2.Loc
{
    /// <summary>
    /// The generated twin of ScriptTerms: each property is the translation of the term of the same
    /// name in the current language. Only the terms the code reads are here.
    /// </summary>
    public static class ScriptLocalization
    {
        /// <summary>
        /// Nothing is cached. A caller that stores the returned string in a field keeps the old
        /// language after a switch, so read the property again whenever the text is shown.
        /// </summary>
        public static string city_unlock_level => LocalizationManager.GetTranslation(ScriptTerms.city_unlock_level);
        /// <summary>
        /// A general title followed by one property per suffix. Each suffix is a separate term, so
        /// a new variant needs its own entry both here and in ScriptTerms.
        /// </summary>
        public static string collections_title_tilesset => LocalizationManager.GetTranslation(ScriptTerms.collections_title_tilesset);
        public static string collections_title_tilesset_basic => LocalizationManager.GetTranslation(ScriptTerms.collections_title_tilesset_basic);
        public static string collections_title_tilesset_champion => LocalizationManager.GetTranslation(ScriptTerms.collections_title_tilesset_champion);
        public static string collections_title_tilesset_legend => LocalizationManager.GetTranslation(ScriptTerms.collections_title_tilesset_legend);
        public static string collections_title_tilesset_master => LocalizationManager.GetTranslation(ScriptTerms.collections_title_tilesset_master);
        public static string collections_title_tilesset_novice => LocalizationManager.GetTranslation(ScriptTerms.collections_title_tilesset_novice);
        public static string collections_title_tilesset_unique => LocalizationManager.GetTranslation(ScriptTerms.collections_title_tilesset_unique);
        /// <summary>
        /// The coinsgemsout entries come in hard and soft sets of button, explanation and title.
        /// Each set is three independent lookups, so a dialog built from one set makes three
        /// GetTranslation calls.
        /// </summary>
        public static string error_dialog_coinsgemsout_hard_button => LocalizationManager.GetTranslation(ScriptTerms.error_dialog_coinsgemsout_hard_button);
        public static string error_dialog_coinsgemsout_hard_explanation => LocalizationManager.GetTranslation(ScriptTerms.error_dialog_coinsgemsout_hard_explanation);
        public static string error_dialog_coinsgemsout_hard_title => LocalizationManager.GetTranslation(ScriptTerms.error_dialog_coinsgemsout_hard_title);
        public static string error_dialog_coinsgemsout_soft_button => LocalizationManager.GetTranslation(ScriptTerms.error_dialog_coinsgemsout_soft_button);
        public static string error_dialog_coinsgemsout_soft_explanation => LocalizationManager.GetTranslation(ScriptTerms.error_dialog_coinsgemsout_soft_explanation);
        public static string error_dialog_coinsgemsout_soft_title => LocalizationManager.GetTranslation(ScriptTerms.error_dialog_coinsgemsout_soft_title);
        /// <summary>
        /// Unlike its neighbours, this one ends in _butt. The property name must match the
        /// ScriptTerms member it reads, so keep this spelling when referencing it.
        /// </summary>
        public static string error_dialog_connectionfailed_butt => LocalizationManager.GetTranslation(ScriptTerms.error_dialog_connectionfailed_butt);
        public static string error_dialog_connectionfailed_explanation => LocalizationManager.GetTranslation(ScriptTerms.error_dialog_connectionfailed_explanation);
        public static string error_dialog_connectionfailed_title => LocalizationManager.GetTranslation(ScriptTerms.error_dialog_connectionfailed_title);
        /// <summary>
        /// Two video dialogs, each with its own title and explanation. The video pair and the
        /// video_not_available pair are separate terms and are translated independently.
        /// </summary>
        public static string error_dialog_video_explanation => LocalizationManager.GetTranslation(ScriptTerms.error_dialog_video_explanation);
        public static string error_dialog_video_not_available_explanation => LocalizationManager.GetTranslation(ScriptTerms.error_dialog_video_not_available_explanation);
        public static string error_dialog_video_not_available_title => LocalizationManager.GetTranslation(ScriptTerms.error_dialog_video_not_available_title);
        public static string error_dialog_video_title => LocalizationManager.GetTranslation(ScriptTerms.error_dialog_video_title);
        public static string freecoins_button_title => LocalizationManager.GetTranslation(ScriptTerms.freecoins_button_title);
        public static string game_caption_right => LocalizationManager.GetTranslation(ScriptTerms.game_caption_right);
        public static string game_caption_wrong => LocalizationManager.GetTranslation(ScriptTerms.game_caption_wrong);
        public static string leaderboards_title_local => LocalizationManager.GetTranslation(ScriptTerms.leaderboards_title_local);
        /// <summary>
        /// Two variants of one explanation. Choosing between them is left to the caller, since this
        /// class only returns the text of whichever property is read.
        /// </summary>
        public static string lobby_dialog_facebook_explanation => LocalizationManager.GetTranslation(ScriptTerms.lobby_dialog_facebook_explanation);
        public static string lobby_dialog_facebook_explanation_linked => LocalizationManager.GetTranslation(ScriptTerms.lobby_dialog_facebook_explanation_linked);
        /// <summary>
        /// Link-like entries such as this one are looked up per language exactly like any other
        /// term; nothing here treats them differently.
        /// </summary>
        public static string maintenance_is_in_progress_dialog_action_link => LocalizationManager.GetTranslation(ScriptTerms.maintenance_is_in_progress_dialog_action_link);
        public static string player_self => LocalizationManager.GetTranslation(ScriptTerms.player_self);
        public static string private_arena_join_error_explanation => LocalizationManager.GetTranslation(ScriptTerms.private_arena_join_error_explanation);
        public static string private_arena_join_error_title => LocalizationManager.GetTranslation(ScriptTerms.private_arena_join_error_title);
        public static string private_arena_start_error_explanation => LocalizationManager.GetTranslation(ScriptTerms.private_arena_start_error_explanation);
        public static string private_arena_start_error_title => LocalizationManager.GetTranslation(ScriptTerms.private_arena_start_error_title);
        public static string roundresults_title => LocalizationManager.GetTranslation(ScriptTerms.roundresults_title);
        public static string share_code_message => LocalizationManager.GetTranslation(ScriptTerms.share_code_message);
        public static string shop_caption_purchasebonus => LocalizationManager.GetTranslation(ScriptTerms.shop_caption_purchasebonus);
        public static string shop_caption_save => LocalizationManager.GetTranslation(ScriptTerms.shop_caption_save);
        /// <summary>
        /// The power-up entries form info and title sets with the same four suffixes: help, key,
        /// spy and time. A new suffix therefore needs both an info and a title property, plus the
        /// matching terms.
        /// </summary>
        public static string shop_powerup_amount_info => LocalizationManager.GetTranslation(ScriptTerms.shop_powerup_amount_info);
        public static string shop_powerup_info_help => LocalizationManager.GetTranslation(ScriptTerms.shop_powerup_info_help);
        public static string shop_powerup_info_key => LocalizationManager.GetTranslation(ScriptTerms.shop_powerup_info_key);
        public static string shop_powerup_info_spy => LocalizationManager.GetTranslation(ScriptTerms.shop_powerup_info_spy);
        public static string shop_powerup_info_time => LocalizationManager.GetTranslation(ScriptTerms.shop_powerup_info_time);
        public static string shop_powerup_title_help => LocalizationManager.GetTranslation(ScriptTerms.shop_powerup_title_help);
        public static string shop_powerup_title_key => LocalizationManager.GetTranslation(ScriptTerms.shop_powerup_title_key);
        public static string shop_powerup_title_spy => LocalizationManager.GetTranslation(ScriptTerms.shop_powerup_title_spy);
        public static string shop_powerup_title_time => LocalizationManager.GetTranslation(ScriptTerms.shop_powerup_title_time);
        public static string specoffer_pattern_time => LocalizationManager.GetTranslation(ScriptTerms.specoffer_pattern_time);
        public static string store_app_name => LocalizationManager.GetTranslation(ScriptTerms.store_app_name);
        public static string table => LocalizationManager.GetTranslation(ScriptTerms.table);
        /// <summary>
        /// From here on, the entries no longer follow the alphabetical order used above, so look
        /// members up by name rather than by position.
        /// </summary>
        public static string invite_friend_message => LocalizationManager.GetTranslation(ScriptTerms.invite_friend_message);
        public static string facebook_follow_link => LocalizationManager.GetTranslation(ScriptTerms.facebook_follow_link);
        /// <summary>
        /// quest_timer and quest_timer_with_days are separate terms, each fetched on its own. This
        /// class does not pick one by duration; that choice belongs to the caller.
        /// </summary>
        public static string quest_timer => LocalizationManager.GetTranslation(ScriptTerms.quest_timer);
        public static string quest_timer_with_days => LocalizationManager.GetTranslation(ScriptTerms.quest_timer_with_days);
        public static string quest_crown_plural => LocalizationManager.GetTranslation(ScriptTerms.quest_crown_plural);
        public static string quest_help_description_4 => LocalizationManager.GetTranslation(ScriptTerms.quest_help_description_4);
        public static string google_dialog_explanation => LocalizationManager.GetTranslation(ScriptTerms.google_dialog_explanation);
        public static string google_dialog_title => LocalizationManager.GetTranslation(ScriptTerms.google_dialog_title);
        /// <summary>
        /// The _plural entries are single terms returned as one string each. No count is passed
        /// here, so any plural choice happens in the translation data or in the caller.
        /// </summary>
        public static string arena_second_plural => LocalizationManager.GetTranslation(ScriptTerms.arena_second_plural);
        public static string arena_rounds_and_duration => LocalizationManager.GetTranslation(ScriptTerms.arena_rounds_and_duration);
        public static string arena_round_plural => LocalizationManager.GetTranslation(ScriptTerms.arena_round_plural);
        public static string arena_one_winner_description => LocalizationManager.GetTranslation(ScriptTerms.arena_one_winner_description);
        public static string arena_normal_bank_distribution_description => LocalizationManager.GetTranslation(ScriptTerms.arena_normal_bank_distribution_description);
        public static string arena_most_valuable_score_mode_description => LocalizationManager.GetTranslation(ScriptTerms.arena_most_valuable_score_mode_description);
        public static string arena_cumulative_score_mode_description => LocalizationManager.GetTranslation(ScriptTerms.arena_cumulative_score_mode_description);
        /// <summary>
        /// The three playoff stage names are listed in name order, not stage order. Each is read
        /// independently of the others.
        /// </summary>
        public static string arena_playoff_tour_round_result_description => LocalizationManager.GetTranslation(ScriptTerms.arena_playoff_tour_round_result_description);
        public static string arena_playoff_tour_final => LocalizationManager.GetTranslation(ScriptTerms.arena_playoff_tour_final);
        public static string arena_playoff_tour_quarter_final => LocalizationManager.GetTranslation(ScriptTerms.arena_playoff_tour_quarter_final);
        public static string arena_playoff_tour_semi_final => LocalizationManager.GetTranslation(ScriptTerms.arena_playoff_tour_semi_final);
        /// <summary>
        /// The game_result entries for loser, move_final and move_semi_final each come from their
        /// own term, so the text for every outcome is translated separately.
        /// </summary>
        public static string arena_playoff_game_result_loser => LocalizationManager.GetTranslation(ScriptTerms.arena_playoff_game_result_loser);
        public static string arena_playoff_game_result_move_final => LocalizationManager.GetTranslation(ScriptTerms.arena_playoff_game_result_move_final);
        public static string arena_playoff_game_result_move_semi_final => LocalizationManager.GetTranslation(ScriptTerms.arena_playoff_game_result_move_semi_final);
    }
}
