/*
 * Fakes the tournament backend on top of TournamentDataProviderBase. Each overridden request
 * builds fixed data, either parsed from an inline JSON literal or built in code, and passes it
 * straight to the base class's matching On...Received method within the same call. Badges and
 * rewards are linked by badge id: the first three reward bands name the default_first,
 * default_second and default_third badges. The lang arguments are ignored, and claiming a reward
 * has no effect.
 */
using Assets.Scripts.Leaderboard.Model;
using Assets.Scripts.Tournament.Model;
using Assets.Scripts.Tournament.Providers;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Assets.Scripts.Test.Fakes
{
    public class FakeTournamentDataProvider : TournamentDataProviderBase
    {
        public override void GetBadges()
        {
            // Six badges. Three default ones have an empty meta. Three thanksgiving ones have a
            // meta holding a comma-separated lang list of en and fr.
            const string jsonString = @"
[
    {
        'id': 'default_first',
        'meta': {}
    },
    {
        'id': 'default_second',
        'meta': {}
    },
    {
        'id': 'default_third',
        'meta': {}
    },
    {
        'id': 'thanksgiving_first',
        'meta': {
            'lang': 'en,fr'
        }
    },
    {
        'id': 'thanksgiving_second',
        'meta': {
            'lang': 'en,fr'
        }
    },
    {
        'id': 'thanksgiving_third',
        'meta': {
            'lang': 'en,fr'
        }
    }
]
";
            // Parsed anew on each call, so every event gets a separate list.
            OnBadgesReceived(new BadgesReceivedArgs(JsonConvert.DeserializeObject<List<BadgeResource>>(jsonString)));
        }

        /// <summary>
        /// Builds the rankings in code rather than from JSON; lang is ignored and every call gives
        /// the same result.
        /// </summary>
        public override void GetCurrentTournamentRankings(string lang)
        {
            var result = new TournamentRankings()
            {
                Id = "test",
                TournamentId = "Tournament_000_intel_test",
                Top = new List<LeaderboardEntry>()
                {
                    new LeaderboardEntry()
                    {
                        // All seven entries share one name and differ only by PlayerId and Score.
                        // They stay in the order given, not sorted by score (10, 200, 30, 40, 50,
                        // 60, 70), so a listener that needs them ranked has to sort them.
                        Name = "Player1",
                        PlayerId = "f871064b-d3ca-4a98-b92e-da286375300c",
                        Score = 10
                    },
                    new LeaderboardEntry()
                    {
                        Name = "Player1",
                        PlayerId = "aa667f4b-6935-475f-bec8-373998d54cdc",
                        Score = 200
                    },
                    new LeaderboardEntry()
                    {
                        Name = "Player1",
                        PlayerId = "1",
                        Score = 30
                    },
                    new LeaderboardEntry()
                    {
                        Name = "Player1",
                        PlayerId = "2",
                        Score = 40
                    },
                    new LeaderboardEntry()
                    {
                        Name = "Player1",
                        PlayerId = "3",
                        Score = 50
                    },
                    new LeaderboardEntry()
                    {
                        Name = "Player1",
                        PlayerId = "4",
                        Score = 60
                    },
                    new LeaderboardEntry()
                    {
                        Name = "Player1",
                        PlayerId = "5",
                        Score = 70
                    }
                }
            };

            OnTournamentRankingsReceived(new TournamentRankingsReceivedArgs(result));
        }

        public override void GetCurrentTournamentRewards(string lang)
        {
            // Five place bands: 1, 2, 3, 4 to 10 and 11 to 50. The first three have equal bounds,
            // so the ranges read as inclusive. Each band pays one count of type 1, and the amount
            // drops tenfold from band to band, from 1000000 down to 100. For example, place 7
            // falls in the 4 to 10 band and gets 1000, while a place above 50 matches no band.
            // Only the first three bands carry a badge id.
            const string jsonString = @"
{
    'turnamentId': 'test',
    'rewards': [
        {
            'minPlace': 1,
            'maxPlace': 1,
            'reward': {
                'info': {
                    'id': '',
                    'level': 0,
                    'priceHC': 0,
                    'priceSC': 0
                },
                'counts': [
                    {
                        'type': 1,
                        'count': 1000000,
                        'bonusCount': 0
                    }
                ],
                'priceUSD': 0
            },
            'bage': 'default_first'
        },
        {
            'minPlace': 2,
            'maxPlace': 2,
            'reward': {
                'info': {
                    'id': '',
                    'level': 0,
                    'priceHC': 0,
                    'priceSC': 0
                },
                'counts': [
                    {
                        'type': 1,
                        'count': 100000,
                        'bonusCount': 0
                    }
                ],
                'priceUSD': 0
            },
            'bage': 'default_second'
        },
        {
            'minPlace': 3,
            'maxPlace': 3,
            'reward': {
                'info': {
                    'id': '',
                    'level': 0,
                    'priceHC': 0,
                    'priceSC': 0
                },
                'counts': [
                    {
                        'type': 1,
                        'count': 10000,
                        'bonusCount': 0
                    }
                ],
                'priceUSD': 0
            },
            'bage': 'default_third'
        },
        {
            'minPlace': 4,
            'maxPlace': 10,
            'reward': {
                'info': {
                    'id': '',
                    'level': 0,
                    'priceHC': 0,
                    'priceSC': 0
                },
                'counts': [
                    {
                        'type': 1,
                        'count': 1000,
                        'bonusCount': 0
                    }
                ],
                'priceUSD': 0
            }
        },
        {
            'minPlace': 11,
            'maxPlace': 50,
            'reward': {
                'info': {
                    'id': '',
                    'level': 0,
                    'priceHC': 0,
                    'priceSC': 0
                },
                'counts': [
                    {
                        'type': 1,
                        'count': 100,
                        'bonusCount': 0
                    }
                ],
                'priceUSD': 0
            }
        }
    ]
}
";
            // The whole object, rewards list included, is deserialized into TournamentRewards in
            // one call and raised through the base class before returning.
            OnTournamentRewardsReceived(new TournamentRewardsReceivedArgs(JsonConvert.DeserializeObject< TournamentRewards>(jsonString)));
        }

        public override void ClaimLastTournamentReward(string lang)
        {
            // do nothing
        }
    }
}
