/*
 * Keeps an in-memory table of achievements, parsed once in the constructor from a JSON literal and
 * keyed by id. It serves the table through two requests, and both of them advance progress.
 * GetAchievements and GetProgress each raise the counters of achievement_game_s and
 * achievement_gold_xl by one. Each then sends a deep copy of every entry, through
 * AchievementsReceived or ProgressReceived. The state lives on in the dictionary, so repeated
 * calls keep counting up and the two methods share the same counters. Both events fire
 * synchronously inside their calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders;
using Newtonsoft.Json;

namespace Assets.Scripts.Test.Fakes
{
    public class FakeUserAchievementsProvider : IUserAchievementsProvider
    {
        /// <summary>
        /// Keyed by each achievement's Id. Built once, and afterwards changed only by the
        /// CurrentAmount increments in the two request methods.
        /// </summary>
        private Dictionary<string, AchievementInfo> _achievements;

        public event EventHandler<AchievementsReceivedEventArgs> ProgressReceived;

        public event EventHandler<AchievementsReceivedEventArgs> AchievementsReceived;

        public FakeUserAchievementsProvider()
        {
            // Fourteen entries. Three standard ones stand alone. The incremental ones form chains
            // linked by nextId (game s→m→l→xl, city s→m→l, gold s→m→l→xl), and an empty nextId
            // ends a chain. Several entries already have currentAmount at or above goalAmount.
            // achievement_word_huge_one is at 1 of 1, every city tier holds 5 against goals of 3,
            // 4 and 5, and the first three gold tiers hold 1000001 against lower or equal goals.
            const string jsonString = @"
[
    {
        'id': 'achievement_social',
        'nextId': '',
        'progressType': 'standard',
        'currentAmount': 0,
        'goalAmount': 1,
        'meta': {
            'order': 1,
            'title_id': 'achievement_social',
            'description_id': 'achievement_social_description',
            'icon_id': 'achievement_social',
            'background_id': 'frame_s'
         }
    },
    {
        'id': 'achievement_word_wordmaster',
        'nextId': '',
        'progressType': 'standard',
        'currentAmount': 1,
        'goalAmount': 3,
        'meta': {
            'order': 2,
            'title_id': 'achievement_word_wordmaster',
            'description_id': 'achievement_word_wordmaster_description',
            'icon_id': 'achievement_word_wordmaster',
            'background_id': 'frame_s'
         }
    },
    {
        'id': 'achievement_word_huge_one',
        'nextId': '',
        'progressType': 'standard',
        'currentAmount': 1,
        'goalAmount': 1,
        'meta': {
            'order': 3,
            'title_id': 'achievement_word_huge_one',
            'description_id': 'achievement_word_huge_one_description',
            'icon_id': 'achievement_word_huge_one',
            'background_id': 'frame_s'
         }
    },


    {
        'id': 'achievement_game_s',
        'nextId': 'achievement_game_m',
        'progressType': 'incremental',
        'currentAmount': 0,
        'goalAmount': 10,
        'meta': {
            'order': 1,
            'title_id': 'achievement_game_s',
            'description_id': 'achievement_game_description',
            'icon_id': 'achievement_game_s',
            'background_id': 'frame_s'
         }
    },
    {
        'id': 'achievement_game_m',
        'nextId': 'achievement_game_l',
        'progressType': 'incremental',
        'currentAmount': 0,
        'goalAmount': 100,
        'meta': {
            'order': 1,
            'title_id': 'achievement_game_m',
            'description_id': 'achievement_game_description',
            'icon_id': 'achievement_game_m',
            'background_id': 'frame_m'
         }
    },
    {
        'id': 'achievement_game_l',
        'nextId': 'achievement_game_xl',
        'progressType': 'incremental',
        'currentAmount': 0,
        'goalAmount': 1000,
        'meta': {
            'order': 1,
            'title_id': 'achievement_game_l',
            'description_id': 'achievement_game_description',
            'icon_id': 'achievement_game_l',
            'background_id': 'frame_l'
         }
    },
    {
        'id': 'achievement_game_xl',
        'nextId': '',
        'progressType': 'incremental',
        'currentAmount': 0,
        'goalAmount': 5000,
        'meta': {
            'order': 1,
            'title_id': 'achievement_game_xl',
            'description_id': 'achievement_game_description',
            'icon_id': 'achievement_game_xl',
            'background_id': 'frame_xl'
         }
    },

    {
        'id': 'achievement_game_city_s',
        'nextId': 'achievement_game_city_m',
        'progressType': 'incremental',
        'currentAmount': 5,
        'goalAmount': 3,
        'meta': {
            'order': 2,
            'title_id': 'achievement_game_city',
            'description_id': 'achievement_game_city_description',
            'icon_id': 'achievement_game_city_s',
            'background_id': 'frame_s'
         }
    },
    {
        'id': 'achievement_game_city_m',
        'nextId': 'achievement_game_city_l',
        'progressType': 'incremental',
        'currentAmount': 5,
        'goalAmount': 4,
        'meta': {
            'order': 2,
            'title_id': 'achievement_game_city',
            'description_id': 'achievement_game_city_description',
            'icon_id': 'achievement_game_city_m',
            'background_id': 'frame_m'
         }
    },
    {
        'id': 'achievement_game_city_l',
        'nextId': '',
        'progressType': 'incremental',
        'currentAmount': 5,
        'goalAmount': 5,
        'meta': {
            'order': 2,
            'title_id': 'achievement_game_city',
            'description_id': 'achievement_game_city_description',
            'icon_id': 'achievement_game_city_l',
            'background_id': 'frame_l'
         }
    },

    {
        'id': 'achievement_gold_s',
        'nextId': 'achievement_gold_m',
        'progressType': 'incremental',
        'currentAmount': 1000001,
        'goalAmount': 10000,
        'meta': {
            'order': 3,
            'title_id': 'achievement_gold_s',
            'description_id': 'achievement_gold_description',
            'icon_id': 'achievement_gold_s',
            'background_id': 'frame_s'
         }
    },
    {
        'id': 'achievement_gold_m',
        'nextId': 'achievement_gold_l',
        'progressType': 'incremental',
        'currentAmount': 1000001,
        'goalAmount': 100000,
        'meta': {
            'order': 3,
            'title_id': 'achievement_gold_m',
            'description_id': 'achievement_gold_description',
            'icon_id': 'achievement_gold_m',
            'background_id': 'frame_m'
         }
    },
    {
        'id': 'achievement_gold_l',
        'nextId': 'achievement_gold_xl',
        'progressType': 'incremental',
        'currentAmount': 1000001,
        'goalAmount': 1000000,
        'meta': {
            'order': 3,
            'title_id': 'achievement_gold_l',
            'description_id': 'achievement_gold_description',
            'icon_id': 'achievement_gold_l',
            'background_id': 'frame_l'
         }
    },
    {
        'id': 'achievement_gold_xl',
        'nextId': '',
        'progressType': 'incremental',
        'currentAmount': 1000001,
        'goalAmount': 1000000000,
        'meta': {
            'order': 3,
            'title_id': 'achievement_gold_xl',
            'description_id': 'achievement_gold_description',
            'icon_id': 'achievement_gold_xl',
            'background_id': 'frame_xl'
         }
    }


]
                ";
            // ToDictionary throws if two entries share an id, so every id in the literal must be
            // unique. The lookups in the request methods throw KeyNotFoundException if either
            // incremented id is missing.
            _achievements = JsonConvert.DeserializeObject<List<AchievementInfo>>(jsonString).ToDictionary(a => a.Id);
        }

        public void GetAchievements(bool ignoreCache)
        {
            // Changes the stored objects in place, so the increase persists. The first call takes
            // achievement_game_s from 0 to 1 and achievement_gold_xl from 1000001 to 1000002. A
            // following GetProgress takes them to 2 and 1000003.
            _achievements["achievement_game_s"].CurrentAmount++;
            _achievements["achievement_gold_xl"].CurrentAmount++;

            // Serializing the values and deserializing them again produces new AchievementInfo
            // objects, so listeners get a snapshot they can alter without touching the stored
            // dictionary.
            var jsonString = JsonConvert.SerializeObject(_achievements.Values);

            OnAchievementsReceived(new AchievementsReceivedEventArgs(JsonConvert.DeserializeObject<List<AchievementInfo>>(jsonString)));
        }

        public void GetProgress()
        {
            // Uses the same counters as GetAchievements, so calling either method advances the
            // progress both of them report.
            _achievements["achievement_game_s"].CurrentAmount++;
            _achievements["achievement_gold_xl"].CurrentAmount++;

            var jsonString = JsonConvert.SerializeObject(_achievements.Values);

            OnProgressReceived(new AchievementsReceivedEventArgs(JsonConvert.DeserializeObject<List<AchievementInfo>>(jsonString)));
        }

        protected virtual void OnProgressReceived(AchievementsReceivedEventArgs args)
        {
            var handler = ProgressReceived;
            handler?.Invoke(this, args);
        }

        protected virtual void OnAchievementsReceived(AchievementsReceivedEventArgs args)
        {
            var handler = AchievementsReceived;
            handler?.Invoke(this, args);
        }
    }
}
