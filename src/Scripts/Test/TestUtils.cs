/*
 * Supplies hard-coded sample data objects through static getters: a user profile and statistics,
 * round and game descriptions, round and game results, a synced game state, power-ups, level-up
 * rewards, tile and arena resources, shop metadata and a leaderboard. Every property getter builds
 * a new object graph on each access, so callers share no state and changing a returned object
 * never affects the next read. Composite fixtures are assembled by reading simpler ones:
 * RoundResult takes ids from GameDescription and players from RoundDescription, GameResult reuses
 * RoundDescription's player ids and avatars plus GameDescription's prize, and GameState nests
 * RoundResult, RoundDescription and GameResult. Because each read rebuilds its source, objects
 * pulled in this way carry the same field values but are separate instances. AddColorsToTiles is
 * the only member that mutates its input, and it fills the Meta dictionaries that AllTiles creates
 * empty.
 */
using System.Collections.Generic;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Leaderboard.Model;

namespace Assets.Scripts.Test
{
    /// <summary>
    /// Static holder for fixture factories, with no fields and no cached values, so results never
    /// depend on call order or on what earlier callers did with the objects they received.
    /// </summary>
    public static class TestUtils
    {
        /// <summary>
        /// Returns a fresh profile on every read, so a caller may edit level, currency or nickname
        /// without affecting other readers.
        /// </summary>
        public static UserInfo UserInfo
        {
            get
            {
                // Experience is 1000 of 4000, which puts any progress display at exactly one
                // quarter. Hard and Soft are set to different values (333 and 555) so the two
                // balances can be told apart where they are shown. The nickname contains a comma,
                // a space and an exclamation mark, which tests label rendering with punctuation.
                return new UserInfo
                {
                    Level = 69,
                    LevelExpCurrent = 1000,
                    LevelExpTotal = 4000,
                    NickName = "Hello, world!",
                    AvatarUrl = "http://s1.iconbird.com/ico/1112/halloween/w300h3001351852168pumpkin300.png",
                    Hard = 333,
                    Soft = 555
                };
            }
        }

        /// <summary>
        /// Builds a new statistics record on each access and has no link to UserInfo or any other
        /// fixture here.
        /// </summary>
        public static UserStatistic UserStatistic
        {
            get
            {
                // Id is a non-numeric string with a space in it, so code that displays it must
                // treat it as text. The totals vary widely in size: SoftTotalWin has nine digits,
                // while Rating is 1 and Position is 32. This exercises number formatting across
                // magnitudes. WinInARowCurrent (3) is well below WinInARow (777), so the current
                // streak and the best streak show different values.
                return new UserStatistic
                {
                    Id = "ID 12345678910",
                    IntelligenceTotal = 99999,
                    SoftTotalWin = 234555777,
                    TotalWins = 123,
                    TotalWordsOf7Chars = 456,
                    WinInARow = 777,
                    Position = 32,
                    Rating = 1,
                    WinInARowCurrent = 3
                };
            }
        }

        /// <summary>
        /// Describes one round with four players. Other fixtures index into Players by position 0
        /// to 3, so removing or reordering entries here changes which player RoundResult and
        /// GameResult refer to. Each read creates a new array and new player objects.
        /// </summary>
        public static RoundDescription RoundDescription
        {
            get
            {
                // BonusChar is the first letter of Word, so the bonus letter is always present in
                // the round word. UsedPowerUps is an empty array rather than null, so code that
                // iterates it needs no null check for this fixture.
                return new RoundDescription
                {
                    PreRoundTime = 5,
                    Players = new[]
                    {
                        new RoundUserInfo
                        {
                            // PlayerId values are the strings "1" to "4", one more than each
                            // player's array index. The avatar URL of each player ends in the same
                            // number, which makes it easy to see which player a rendered avatar
                            // belongs to.
                            Nickname = "player 1",
                            PlayerId = "1",
                            AvatarUrl = "http://pikchyriki.net/avatar/krutye/100/1.jpg"
                        },
                        new RoundUserInfo
                        {
                            Nickname = "player 2",
                            PlayerId = "2",
                            AvatarUrl = "http://pikchyriki.net/avatar/krutye/100/2.jpg"
                        },
                        new RoundUserInfo
                        {
                            Nickname = "player 3",
                            PlayerId = "3",
                            AvatarUrl = "http://pikchyriki.net/avatar/krutye/100/3.jpg"
                        },
                        new RoundUserInfo
                        {
                            Nickname = "player 4",
                            PlayerId = "4",
                            AvatarUrl = "http://pikchyriki.net/avatar/krutye/100/4.jpg"
                        },
                    },
                    BonusChar = 'п',
                    Word = "приветы",
                    TimeSec = 3500,
                    UsedPowerUps = new PowerUpUsage[] { }
                };
            }
        }

        /// <summary>
        /// Offers one pack for each of the four PowerUp values used in this file, each with an
        /// Amount of 5 and paid in the Hard currency. A new array is built on each read.
        /// </summary>
        public static PowerUpPack[] PowerUpPacks
        {
            get
            {
                return new PowerUpPack[]
                {
                    new PowerUpPack
                    {
                        // Prices rise in steps of 10 in array order: BonusChar 10, AddTime 20,
                        // Help 30, ShowWords 40. This order differs from the order in
                        // UserPowerups, so code that matches packs to inventory should do it by
                        // the PowerUp value, not by index.
                        PowerUp = PowerUp.BonusChar,
                        Amount = 5,
                        Price = new Price
                        {
                            Type = PriceType.Hard,
                            Amount = 10
                        }
                    },
                    new PowerUpPack
                    {
                        PowerUp = PowerUp.AddTime,
                        Amount = 5,
                        Price = new Price
                        {
                            Type = PriceType.Hard,
                            Amount = 20
                        }
                    },
                    new PowerUpPack
                    {
                        PowerUp = PowerUp.Help,
                        Amount = 5,
                        Price = new Price
                        {
                            Type = PriceType.Hard,
                            Amount = 30
                        }
                    },
                    new PowerUpPack
                    {
                        PowerUp = PowerUp.ShowWords,
                        Amount = 5,
                        Price = new Price
                        {
                            Type = PriceType.Hard,
                            Amount = 40
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Builds the result of round 1 of 3 for all four players. Reading GameDescription and
        /// RoundDescription inside the initializer runs their getters again, so the embedded ids
        /// and player objects are new instances with the same values as a separate read of those
        /// properties.
        /// </summary>
        public static RoundResult RoundResult
        {
            get
            {
                // GameId and ArenaId both come from GameDescription, whose Id and ArenaId are the
                // same string, so both fields get the same value. Each of the two reads builds a
                // separate GameDescription.
                RoundResult roundResult = new RoundResult
                {
                    GameId = GameDescription.Id,
                    ArenaId = GameDescription.ArenaId,
                    Word = "СЛОВО",
                    RoundNum = 1,
                    TotalRounds = 3,
                    ResultScreenTimeout = 10,
                    PlayerStates = new[]
                    {
                        new PlayerRoundStat
                        {
                            // PlayerStates runs through the players in reverse index order (3, 2,
                            // 1, 0), with ranks Place1, Place2, Place3 and None. Each ResultRank
                            // is set as a literal and is not calculated from the word scores.
                            // Because every RoundDescription read builds new objects, Player here
                            // is not reference-equal to any player from another read, so
                            // comparisons should use PlayerId.
                            Player = RoundDescription.Players[3],
                            WordStats = new[]
                            {
                                new RoundResultWordInfo
                                {
                                    // Within each player, WordStats is listed in the order Start,
                                    // Finish, Middle, so anything that shows them by phase must
                                    // sort or select by RoundPart rather than rely on array
                                    // position.
                                    Score = 15,
                                    RoundPart = RoundPart.Start,
                                    Word = "asd",
                                },
                                new RoundResultWordInfo
                                {
                                    Score = 25,
                                    RoundPart = RoundPart.Finish,
                                    Word = "qwe",
                                },
                                new RoundResultWordInfo
                                {
                                    Score = 35,
                                    RoundPart = RoundPart.Middle,
                                    Word = "zxc",
                                },
                            },
                            ResultRank = GameResultRank.Place1
                        },
                        new PlayerRoundStat
                        {
                            Player = RoundDescription.Players[2],
                            WordStats = new[]
                            {
                                new RoundResultWordInfo
                                {
                                    // An entry with an empty Word and Score 0 stands for a phase
                                    // with no submitted word. This player has such an entry for
                                    // Finish, and the next player has one for Middle, so both
                                    // positions of a blank phase are covered.
                                    Score = 25,
                                    RoundPart = RoundPart.Start,
                                    Word = "asd",
                                },
                                new RoundResultWordInfo
                                {
                                    Score = 0,
                                    RoundPart = RoundPart.Finish,
                                    Word = string.Empty,
                                },
                                new RoundResultWordInfo
                                {
                                    Score = 35,
                                    RoundPart = RoundPart.Middle,
                                    Word = "zxc",
                                },
                            },
                            ResultRank = GameResultRank.Place2
                        },
                        new PlayerRoundStat
                        {
                            Player = RoundDescription.Players[1],
                            WordStats = new[]
                            {
                                new RoundResultWordInfo
                                {
                                    // This player's Middle phase is the blank one. The Start score
                                    // of 35 is the highest Start score among the first three
                                    // listed players.
                                    Score = 35,
                                    RoundPart = RoundPart.Start,
                                    Word = "asd",
                                },
                                new RoundResultWordInfo
                                {
                                    Score = 25,
                                    RoundPart = RoundPart.Finish,
                                    Word = "qwe",
                                },
                                new RoundResultWordInfo
                                {
                                    Score = 0,
                                    RoundPart = RoundPart.Middle,
                                    Word = string.Empty,
                                },
                            },
                            ResultRank = GameResultRank.Place3
                        },
                        new PlayerRoundStat
                        {
                            Player = RoundDescription.Players[0],
                            WordStats = new[]
                            {
                                new RoundResultWordInfo
                                {
                                    // This player scores 45 + 25 + 35 = 105 over the three phases,
                                    // the highest total in the round, yet its ResultRank is None.
                                    // The rank is set directly rather than derived from the
                                    // scores.
                                    Score = 45,
                                    RoundPart = RoundPart.Start,
                                    Word = "asd",
                                },
                                new RoundResultWordInfo
                                {
                                    Score = 25,
                                    RoundPart = RoundPart.Finish,
                                    Word = "qwe",
                                },
                                new RoundResultWordInfo
                                {
                                    Score = 35,
                                    RoundPart = RoundPart.Middle,
                                    Word = "zxc",
                                },
                            },
                            ResultRank = GameResultRank.None
                        },
                    },
                };

                // The local variable is returned without further changes, so the object is
                // complete as soon as the initializer finishes.
                return roundResult;
            }
        }

        /// <summary>
        /// Builds the game setup that RoundResult, GameResult and GameState read from. Each read
        /// builds a new object, so those fixtures receive separate instances with the same values.
        /// </summary>
        public static GameDescription GameDescription
        {
            get
            {
                // Indexing a five-element array with a constant selects the fifth entry, "lv". To
                // switch arenas, change the index to a value from 0 to 4; any other value throws
                // IndexOutOfRangeException on every access.
                var arenaId = new[] { "minsk", "miami", "paris", "moscow", "lv" }[4];

                // The same arenaId string is used for Id, ArenaId and Resource.Id, so any lookup
                // by one of them matches the others. The player limits are 2 to 4, which fits the
                // four players in RoundDescription. The arena resource is unlocked even though
                // UnlockLevel is 77, above UserInfo's level of 69.
                return new GameDescription
                {
                    Id = arenaId,
                    ArenaId = arenaId,
                    BetSoft = 777,
                    PrizeTotalSoft = 2222,
                    WaitOtherTimeoutSec = 10,
                    MaxPlayersCount = 4,
                    RoundsCount = 3,
                    MinPlayersCount = 2,
                    Resource = new ResourceInfo
                    {
                        Id = arenaId,
                        IsLocked = false,
                        UnlockLevel = 77
                    }
                };
            }
        }

        /// <summary>
        /// Builds the final game outcome for four players. PrizeTotalSoft is copied from
        /// GameDescription, which gives 2222. Each player borrows PlayerId and AvatarUrl from the
        /// RoundDescription player at the same index but has its own "player gr" nickname, so
        /// matching players across fixtures works only by id.
        /// </summary>
        public static GameResult GameResult
        {
            get
            {
                // Each RoundDescription read inside the initializer rebuilds the entire round
                // description, which happens eight times in total. Only the string values are
                // kept, so the extra instances are discarded.
                GameResult gameResult = new GameResult
                {
                    PrizeTotalSoft = GameDescription.PrizeTotalSoft,
                    PlayerResults = new[]
                    {
                        new PlayerGameResult
                        {
                            // The ranks in array order are Place2, Place1, None, Place3, so a
                            // results screen must sort by Rank and not by position. BetSoft grows
                            // by 100 per player, from 300 to 600. Money is null for the second and
                            // fourth players, which exercises prizes that carry experience and
                            // intelligence but no money.
                            PlayerInfo = new GamePlayerInfo
                            {
                                Nickname = "player gr 1",
                                BetSoft = 300,
                                AvatarUrl = RoundDescription.Players[0].AvatarUrl,
                                PlayerId = RoundDescription.Players[0].PlayerId,
                            },
                            Rank = GameResultRank.Place2,
                            Prize = new GamePrize
                            {
                                Exp = 333,
                                Money = new Money(199, 0),
                                Intelligence = 123
                            },
                        },
                        new PlayerGameResult
                        {
                            PlayerInfo = new GamePlayerInfo
                            {
                                Nickname = "player gr 2",
                                BetSoft = 400,
                                AvatarUrl = RoundDescription.Players[1].AvatarUrl,
                                PlayerId = RoundDescription.Players[1].PlayerId,
                            },
                            Rank = GameResultRank.Place1,
                            Prize = new GamePrize
                            {
                                Exp = 444,
                                Money = null,
                                Intelligence = 123
                            },
                        },
                        new PlayerGameResult
                        {
                            PlayerInfo = new GamePlayerInfo
                            {
                                Nickname = "player gr 3",
                                BetSoft = 500,
                                AvatarUrl = RoundDescription.Players[2].AvatarUrl,
                                PlayerId = RoundDescription.Players[2].PlayerId,
                            },
                            Rank = GameResultRank.None,
                            Prize = new GamePrize
                            {
                                Exp = 555,
                                Money = new Money(399, 0),
                                Intelligence = 123
                            },
                        },
                        new PlayerGameResult
                        {
                            PlayerInfo = new GamePlayerInfo
                            {
                                Nickname = "player gr 4",
                                BetSoft = 600,
                                AvatarUrl = RoundDescription.Players[3].AvatarUrl,
                                PlayerId = RoundDescription.Players[3].PlayerId,
                            },
                            Rank = GameResultRank.Place3,
                            Prize = new GamePrize
                            {
                                Exp = 666,
                                Money = null,
                                Intelligence = 123
                            },
                        },
                    },
                    ClientRevengeTimeout = 15,
                    ServerRevengeTimeout = 20
                };
                // Returned as soon as it is built. ClientRevengeTimeout (15) is set lower than
                // ServerRevengeTimeout (20).
                return gameResult;
            }
        }

        /// <summary>
        /// Builds a synced game state that nests one round result, one round description and the
        /// full GameResult. All of them are new instances built by their own getters during this
        /// read.
        /// </summary>
        public static GameStateSyncDto GameState
        {
            get
            {
                // CurrentWords is an empty array rather than null, which models the state with no
                // words submitted yet. TotalGameTimeSec and BonusTimeSec are floats with
                // non-integer and integer values (6.5 and 15), which covers display of both kinds.
                GameStateSyncDto gameState = new GameStateSyncDto
                {
                    TotalGameTimeSec = 6.5f,
                    ArenaId = GameDescription.ArenaId,
                    CurrentWords = new SubmitedWord[0],
                    GameId = GameDescription.Id,
                    TotalRounds = 2,
                    RoundResults = new[]
                    {
                        new RoundResultDto
                        {
                            // The three RoundResult reads each rebuild the whole round result,
                            // including its GameDescription and RoundDescription reads, but only
                            // ResultScreenTimeout, Word and the PlayerStates array are kept.
                            // RoundResultDto receives no GameId, ArenaId or round number, so those
                            // fields keep their type defaults.
                            ResultScreenTimeout = RoundResult.ResultScreenTimeout,
                            Word = RoundResult.Word,
                            PlayerStates = RoundResult.PlayerStates,
                        },
                    },
                    Rounds = new[]
                    {
                        RoundDescription,
                    },
                    GameResult = GameResult,
                    BonusTimeSec = 15f
                };

                // Returned without further changes. Rounds and RoundResults each hold a single
                // element.
                return gameState;
            }
        }

        /// <summary>
        /// Gives the user 99 of each of the four PowerUp values used in PowerUpPacks, as a new
        /// array on each read.
        /// </summary>
        public static PowerUpInfo[] UserPowerups
        {
            get
            {
                // The order is AddTime, Help, BonusChar, ShowWords, which differs from
                // PowerUpPacks. Consumers that pair inventory with packs must key on PowerUp
                // rather than on index.
                return new PowerUpInfo[]
                {
                    new PowerUpInfo
                    {
                        PowerUp = PowerUp.AddTime,
                        Amount = 99
                    },
                    new PowerUpInfo
                    {
                        PowerUp = PowerUp.Help,
                        Amount = 99
                    },

                    new PowerUpInfo
                    {
                        PowerUp = PowerUp.BonusChar,
                        Amount = 99
                    }, new PowerUpInfo
                    {
                        PowerUp = PowerUp.ShowWords,
                        Amount = 99
                    }
                };
            }
        }


        /// <summary>
        /// Builds a level-up reward whose Id and counts are derived from level. For example, level
        /// 3 gives Id "level_up_prize_3", 3 Coins and 30 Gems. No range check is applied, so zero
        /// or negative levels pass straight into the counts.
        /// </summary>
        public static ConsumableResource LevelUpMoneyPrize(int level)
        {
            // PriceUsd is fixed at 1.0 whatever the level. Only Id is set on Info, so its other
            // fields, including Meta, keep their type defaults.
            return new ConsumableResource
            {
                PriceUsd = 1.0f,
                Info = new ResourceInfoDto
                {
                    Id = "level_up_prize_" + level,
                },
                Counts = new StackCount[]
                {
                    new StackCount
                    {
                        // Coins equals the level and Gems is ten times the level, both with zero
                        // bonus. Level 5, for example, gives 5 Coins and 50 Gems.
                        Type = ShopItemType.Coins,
                        Count = level,
                        BonusCount = 0
                    },
                    new StackCount
                    {
                        Type = ShopItemType.Gems,
                        Count = level * 10,
                        BonusCount = 0
                    }
                }
            };
        }

        /// <summary>
        /// Lists four one-step level-ups in ascending order, from 1→2 to 4→5, as a new array on
        /// each read.
        /// </summary>
        public static LevelUpDto[] LevelUpResults
        {
            get
            {
                // Each reward is built from the entry's NewLevel, so the entry from 4 to 5 gets 5
                // Coins and 50 Gems. If NewLevel changes, the LevelUpMoneyPrize argument must
                // change with it to keep the two consistent.
                return new[]
                {
                    new LevelUpDto
                    {
                        // Each PrevLevel is exactly one below its NewLevel, so no entry skips a
                        // level.
                        NewLevel = 2,
                        PrevLevel = 1,
                        Reward = LevelUpMoneyPrize(2)
                    },
                    new LevelUpDto
                    {
                        NewLevel = 3,
                        PrevLevel = 2,
                        Reward = LevelUpMoneyPrize(3)
                    },
                    new LevelUpDto
                    {
                        NewLevel = 4,
                        PrevLevel = 3,
                        Reward = LevelUpMoneyPrize(4)
                    },
                    new LevelUpDto
                    {
                        NewLevel = 5,
                        PrevLevel = 4,
                        Reward = LevelUpMoneyPrize(5)
                    },
                };
            }
        }

        /// <summary>
        /// Returns 41 tile resources as a new array on each read. Five categories (base, glass,
        /// stone, metal, jewel) each have seven colour variants, and the unique category has six.
        /// Each category repeats one pricing pattern: the first entry is level 1 at 100 soft, the
        /// second is level 1 at 100 hard, and the rest are level 20 at 100 soft.
        /// </summary>
        public static TileResourceDto[] AllTiles
        {
            get
            {
                // The unique tiles do not have their own name ids: they reuse the colour name ids
                // from white to yellow in slot order, so a caller that looks up names by NameId
                // sees the same name for a unique tile and the colour tile in the same slot.
                return new[]
                {
                    new TileResourceDto
                    {
                        // Every tile gets its own new empty Meta dictionary instead of null or a
                        // shared instance, because AddColorsToTiles calls Add on it. A null Meta
                        // would throw NullReferenceException there, and a shared dictionary would
                        // throw on its second Add of the same key.
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_base_white",
                            Level=1,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>(),
                        },
                        Category = "base",
                        NameId="collections_tile_name_white"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_base_green",
                            Level=1,
                            PriceSC=0,
                            PriceHC=100,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "base",
                        NameId="collections_tile_name_green"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_base_blue",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "base",
                        NameId="collections_tile_name_blue"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_base_orange",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "base",
                        NameId="collections_tile_name_orange"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_base_sapphire",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "base",
                        NameId="collections_tile_name_sapphire"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_base_yellow",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "base",
                        NameId="collections_tile_name_yellow"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_base_red",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "base",
                        NameId="collections_tile_name_red"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_glass_white",
                            Level=1,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "glass",
                        NameId="collections_tile_name_white"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_glass_green",
                            Level=1,
                            PriceSC=0,
                            PriceHC=100,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "glass",
                        NameId="collections_tile_name_green"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_glass_blue",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "glass",
                        NameId="collections_tile_name_blue"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_glass_orange",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "glass",
                        NameId="collections_tile_name_orange"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_glass_sapphire",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "glass",
                        NameId="collections_tile_name_sapphire"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_glass_yellow",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "glass",
                        NameId="collections_tile_name_yellow"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_glass_red",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "glass",
                        NameId="collections_tile_name_red"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_stone_white",
                            Level=1,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "stone",
                        NameId="collections_tile_name_white"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_stone_green",
                            Level=1,
                            PriceSC=0,
                            PriceHC=100,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "stone",
                        NameId="collections_tile_name_green"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_stone_blue",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "stone",
                        NameId="collections_tile_name_blue"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_stone_orange",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "stone",
                        NameId="collections_tile_name_orange"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_stone_sapphire",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "stone",
                        NameId="collections_tile_name_sapphire"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_stone_yellow",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "stone",
                        NameId="collections_tile_name_yellow"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_stone_red",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "stone",
                        NameId="collections_tile_name_red"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_metal_white",
                            Level=1,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "metal",
                        NameId="collections_tile_name_white"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_metal_green",
                            Level=1,
                            PriceSC=0,
                            PriceHC=100,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "metal",
                        NameId="collections_tile_name_green"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_metal_blue",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "metal",
                        NameId="collections_tile_name_blue"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_metal_orange",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "metal",
                        NameId="collections_tile_name_orange"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_metal_sapphire",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "metal",
                        NameId="collections_tile_name_sapphire"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_metal_yellow",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "metal",
                        NameId="collections_tile_name_yellow"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_metal_red",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "metal",
                        NameId="collections_tile_name_red"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_jewel_white",
                            Level=1,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "jewel",
                        NameId="collections_tile_name_white"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_jewel_green",
                            Level=1,
                            PriceSC=0,
                            PriceHC=100,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "jewel",
                        NameId="collections_tile_name_green"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_jewel_blue",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "jewel",
                        NameId="collections_tile_name_blue"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_jewel_orange",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "jewel",
                        NameId="collections_tile_name_orange"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_jewel_sapphire",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "jewel",
                        NameId="collections_tile_name_sapphire"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_jewel_yellow",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "jewel",
                        NameId="collections_tile_name_yellow"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_jewel_red",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "jewel",
                        NameId="collections_tile_name_red"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_unique_brown_wood",
                            Level=1,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "unique",
                        NameId="collections_tile_name_white"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_unique_cheese",
                            Level=1,
                            PriceSC=0,
                            PriceHC=100,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "unique",
                        NameId="collections_tile_name_green"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_unique_cleopatra_gift",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "unique",
                        NameId="collections_tile_name_blue"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_unique_dark_wood",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "unique",
                        NameId="collections_tile_name_orange"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_unique_ocean_mystery",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "unique",
                        NameId="collections_tile_name_sapphire"
                    },
                    new TileResourceDto
                    {
                        Info = new ResourceInfoDto()
                        {
                            Id="tile_unique_white_wood",
                            Level=20,
                            PriceSC=100,
                            PriceHC=0,
                            Meta = new Dictionary<string, string>()
                        },
                        Category = "unique",
                        NameId="collections_tile_name_yellow"
                    },

                };
            }
        }

        /// <summary>
        /// Adds the same two colour entries to the Meta of every tile in the sequence, changing the
        /// tiles in place. The caller must pass objects it keeps, such as one array read from
        /// AllTiles, because reading AllTiles again returns tiles with empty Meta.
        /// </summary>
        public static void AddColorsToTiles(IEnumerable<TileResourceDto> tiles)
        {
            // A null sequence makes the foreach throw NullReferenceException, and so does any tile
            // whose Info or Meta is null. An empty sequence does nothing.
            foreach (TileResourceDto tileResourceDto in tiles)
            {
                // Dictionary.Add throws ArgumentException on a duplicate key. Calling this method
                // twice on the same tiles, or on a tile that already has a color1 key, therefore
                // fails on the first repeated tile, and tiles before it keep the entries they just
                // received.
                tileResourceDto.Info.Meta.Add("color1", "00FF00");
                // The second key uses a different fixed hex string from color1, so any code that
                // reads both keys can tell them apart.
                tileResourceDto.Info.Meta.Add("color2", "FF0000");
            }
        }

        /// <summary>
        /// Returns five arena resources that set only Info.Id, "arena_id_1" to "arena_id_5". All
        /// other fields keep their type defaults, and none of these ids equals the arena id that
        /// GameDescription uses.
        /// </summary>
        public static ArenaResourceDto[] Arenas
        {
            get
            {
                return new[]
                {
                    new ArenaResourceDto()
                    {
                        // Info is set without Meta, so Meta stays at its type default. A
                        // tile-style Meta.Add on these entries would fail.
                        Info = new ResourceInfoDto
                        {
                            Id = "arena_id_1",
                        }
                    },
                    new ArenaResourceDto
                    {
                        Info = new ResourceInfoDto
                        {
                            Id = "arena_id_2",
                        }
                    },
                    new ArenaResourceDto
                    {
                        Info = new ResourceInfoDto
                        {
                            Id = "arena_id_3",
                        }
                    },
                    new ArenaResourceDto
                    {
                        Info = new ResourceInfoDto
                        {
                            Id = "arena_id_4",
                        }
                    },
                    new ArenaResourceDto
                    {
                        Info = new ResourceInfoDto
                        {
                            Id = "arena_id_5",
                        }
                    },
                };
            }
        }

        /// <summary>
        /// Returns a new four-entry dictionary on each read, so a caller may add or remove keys
        /// without affecting other readers.
        /// </summary>
        public static Dictionary<string, string> ShopItemMeta
        {
            get
            {
                // Three keys hold localization term ids (a title and two info lines) and one holds
                // an icon tag. The collection initializer calls Add, so a repeated key here would
                // throw ArgumentException on every read.
                return new Dictionary<string, string>
                {
                    { "loc_title_term_id", "gp_title" },
                    { "loc_info1_term_id", "gp_info_top" },
                    { "loc_info2_term_id", "gp_info_bottom" },
                    { "icon_tag", "gp_xxl" },
                };
            }
        }

        /// <summary>
        /// Builds a leaderboard with 25 top entries, the current player and a day leader, as new
        /// objects on each read. Top is a List, so callers can add or remove entries in their own
        /// copy.
        /// </summary>
        public static LeaderboardInfo LeaderboardInfo
        {
            get
            {
                // Top scores fall strictly, in steps of 100,000 from 1,000,000 to 100,000 for the
                // first ten players, steps of 10,000 down to 10,000 for the next nine, then steps
                // of 1,000 from 9,000 to 4,000 for the last six. CurrentPlayer scores 10 at place
                // 1000 and is absent from Top, so the separate current-player row is always used.
                // DayLeader's 100 is far below every Top score.
                return new LeaderboardInfo
                {
                    Top = new List<LeaderboardEntry>
                        {
                            new LeaderboardEntry {Name = "Player 1", Score = 1000 * 1000},
                            new LeaderboardEntry {Name = "Player 2", Score = 900 * 1000},
                            new LeaderboardEntry {Name = "Player 3", Score = 800 * 1000},
                            new LeaderboardEntry {Name = "Player 4", Score = 700 * 1000},
                            new LeaderboardEntry {Name = "Player 5", Score = 600 * 1000},
                            new LeaderboardEntry {Name = "Player 6", Score = 500 * 1000},
                            new LeaderboardEntry {Name = "Player 7", Score = 400 * 1000},
                            new LeaderboardEntry {Name = "Player 8", Score = 300 * 1000},
                            new LeaderboardEntry {Name = "Player 9", Score = 200 * 1000},
                            new LeaderboardEntry {Name = "Player 10", Score = 100 * 1000},
                            new LeaderboardEntry {Name = "Player 11", Score = 90 * 1000},
                            new LeaderboardEntry {Name = "Player 12", Score = 80 * 1000},
                            new LeaderboardEntry {Name = "Player 13", Score = 70 * 1000},
                            new LeaderboardEntry {Name = "Player 14", Score = 60 * 1000},
                            new LeaderboardEntry {Name = "Player 15", Score = 50 * 1000},
                            new LeaderboardEntry {Name = "Player 16", Score = 40 * 1000},
                            new LeaderboardEntry {Name = "Player 17", Score = 30 * 1000},
                            new LeaderboardEntry {Name = "Player 18", Score = 20 * 1000},
                            new LeaderboardEntry {Name = "Player 19", Score = 10 * 1000},
                            new LeaderboardEntry {Name = "Player 20", Score = 9 * 1000},
                            new LeaderboardEntry {Name = "Player 21", Score = 8 * 1000},
                            new LeaderboardEntry {Name = "Player 22", Score = 7 * 1000},
                            new LeaderboardEntry {Name = "Player 23", Score = 6 * 1000},
                            new LeaderboardEntry {Name = "Player 24", Score = 5 * 1000},
                            new LeaderboardEntry {Name = "Player 25", Score = 4 * 1000},
                        },
                    CurrentPlayer = new LeaderboardEntry { Name = "Current Player", Score = 10 },
                    CurrentPlayerPlace = 1000,
                    DayLeader = new LeaderboardEntry { Name = "Day Leader", Score = 100 },
                };
            }
        }
    }
}
