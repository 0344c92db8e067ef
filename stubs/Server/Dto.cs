// Stand-in for the game's server (not available here): the wire shapes the client reads and writes, named as its own DTOs (src/Scripts/Domain/**).
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GameServer
{
    public enum PowerUp
    {
        AddTime,
        BonusChar,
        Help,
        ShowWords
    }

    public enum RoundPart
    {
        Start,
        Middle,
        Finish,
        Null
    }

    public enum GameResultRank
    {
        None,
        Place1,
        Place2,
        Place3
    }

    public enum ShopItemType
    {
        Gems,
        Coins,
        AddTime,
        BonusChar,
        Help,
        ShowWords
    }

    // Websocket payloads

    public class StartSessionAck
    {
        public int PingIntervalSec { get; set; }
        public long CurrentServerTimeUTC { get; set; }
    }

    public class ResourceInfo
    {
        public string Id { get; set; }
        public bool IsLocked { get; set; }
        public int UnlockLevel { get; set; }
    }

    public class GameDescription
    {
        public string RoomCode { get; set; }
        public int PrizeTotalSoft { get; set; }
        public int PrizeTotalHard { get; set; }
        public string Id { get; set; }
        public string ArenaId { get; set; }
        public int MinPlayersCount { get; set; }
        public int MaxPlayersCount { get; set; }
        public int WaitOtherTimeoutSec { get; set; }
        public int RoundsCount { get; set; }
        public int BetSoft { get; set; }
        public int BetHard { get; set; }
        public ResourceInfo Resource { get; set; }
    }

    public class GamePlayerInfo
    {
        public int BetSoft { get; set; }
        public string Nickname { get; set; }
        public string AvatarUrl { get; set; }
        public string PlayerId { get; set; }
    }

    public class RoundUserInfo
    {
        public string PlayerId { get; set; }
        public string Nickname { get; set; }
        public string AvatarUrl { get; set; }
    }

    public class LeaveRoomAck
    {
        public bool Allowed { get; set; }
    }

    public class LeftPlayerInfo
    {
        public string PlayerId { get; set; }
        public bool Disconnected { get; set; }
    }

    public class RoomErrorInfo
    {
        public string Description { get; set; }
    }

    public class ChatMessage
    {
        public string from;
        public string message;
    }

    public class UsedPowerUpResult
    {
        public PowerUp PowerUp { get; set; }
        public float UseTimeSec { get; set; }
        public char BonusCharacter { get; set; }
        public int AddTimeSec { get; set; }
    }

    public class SubmitedWord
    {
        public string GameId { get; set; }
        public string PlayerId { get; set; }
        public string Word { get; set; }
        public int CurrentScore { get; set; }
        public int TotalScore { get; set; }
        public RoundPart RoundPart { get; set; }
        public float TimeSec { get; set; }
        public string ExtraPointPlayerId { get; set; }
    }

    public class PowerUpUsage
    {
        public string PlayerId { get; set; }
        public float TimeSec { get; set; }
        public PowerUp PowerUp { get; set; }
    }

    public class RoundDescription
    {
        public RoundUserInfo[] Players { get; set; }
        public string Word { get; set; }
        public char BonusChar { get; set; }
        public int TimeSec { get; set; }
        public int PreRoundTime { get; set; }
        public List<PowerUpUsage> UsedPowerUps { get; set; } = new List<PowerUpUsage>();
        public string ExtraPointPlayerId { get; set; }
    }

    public class RoundResultWordInfo
    {
        public RoundPart RoundPart { get; set; }
        public string Word { get; set; }
        public int Score { get; set; }
    }

    public class PlayerRoundStat
    {
        public RoundUserInfo Player { get; set; }
        public RoundResultWordInfo[] WordStats { get; set; }
        public GameResultRank ResultRank { get; set; }
        public string[] AcceptedWords { get; set; }
        public int ExtraPoint { get; set; }
    }

    public class RoundResultDto
    {
        public PlayerRoundStat[] PlayerStates { get; set; }
        public string Word { get; set; }
        public int ResultScreenTimeout { get; set; }
    }

    public class Money
    {
        public int TotalSoft { get; set; }
        public int TotalHard { get; set; }
    }

    public class GamePrize
    {
        public Money Money { get; set; }
        public int Exp { get; set; }
        public int Intelligence { get; set; }
    }

    public class PlayerGameResult
    {
        public GamePlayerInfo PlayerInfo { get; set; }
        public GamePrize Prize { get; set; }
        public GameResultRank Rank { get; set; }
        public int ExtraPoint { get; set; }
    }

    public class GameResult
    {
        public PlayerGameResult[] PlayerResults { get; set; }
        public int PrizeTotalSoft { get; set; }
        public int ServerRevengeTimeout { get; set; }
        public int ClientRevengeTimeout { get; set; }
    }

    public class GameStateSyncDto
    {
        public string GameId { get; set; }
        public int TotalRounds { get; set; }
        public string ArenaId { get; set; }
        public int BetSoft { get; set; }
        public float TotalGameTimeSec { get; set; }
        public RoundDescription[] Rounds { get; set; }
        public RoundResultDto[] RoundResults { get; set; }
        public SubmitedWord[] CurrentWords { get; set; }
        public GameResult GameResult { get; set; }
        public float BonusTimeSec { get; set; }
        public int PlayoffRound { get; set; }
        public int PlayoffPrizeTotalHard { get; set; }
    }

    public class PlayoffPairInfo
    {
        public RoundUserInfo[] Users { get; set; }
        public RoundUserInfo Winner { get; set; }
    }

    public class PlayoffResult
    {
        public GamePlayerInfo Winner { get; set; }
        public int Soft { get; set; }
        public int Hard { get; set; }
    }

    public class PlayoffStateSyncDto
    {
        public string GameId { get; set; }
        public PlayoffPairInfo[] Pairs { get; set; }
        public string ArenaId { get; set; }
        public PlayoffResult PlayoffResult { get; set; }
        public string[] Losers { get; set; }
        public bool IsReconnect { get; set; }
        public bool IsActiveGame { get; set; }
    }

    // Web API payloads

    public class EntityBase
    {
        public string Id { get; set; }
        public Dictionary<string, string> Meta { get; set; } = new Dictionary<string, string>();
    }

    public class ResourceInfoDto : EntityBase
    {
        public int Level { get; set; }
        public int PriceHC { get; set; }
        public int PriceSC { get; set; }
    }

    public class ResourceBase
    {
        public ResourceInfoDto Info { get; set; }
    }

    public class ArenaResourceDto : ResourceBase
    {
        public int MinPlayers { get; set; }
        public int MaxPlayers { get; set; }
        public int Duration { get; set; }
        public int Rounds { get; set; }
        public bool FairPlay { get; set; }
        public bool PrivateArena { get; set; }
        public string ScoreMode { get; set; }
        public string GameMode { get; set; }
        public bool DisableRoundPart { get; set; }
        public bool OneWinner { get; set; }

        [JsonIgnore]
        public bool IsPlayoff => GameMode == "PLAYOFF";
    }

    public class TileResourceDto : ResourceBase
    {
        public string NameId { get; set; }
        public string Category { get; set; }
    }

    public class PlayerTilesDto
    {
        public string[] OwnedTiles { get; set; }
        public string Active { get; set; }
    }

    public class StackCount
    {
        public ShopItemType Type { get; set; }
        public int Count { get; set; }
        public int BonusCount { get; set; }
    }

    public class ConsumableResource : ResourceBase
    {
        public StackCount[] Counts { get; set; } = new StackCount[0];
        public float PriceUsd { get; set; }
    }

    public class SpecialOfferItemInfo
    {
        public string saleId;
        public ConsumableResource item;
        public float expires;
    }

    public class SpecialOffersInfo
    {
        public List<SpecialOfferItemInfo> items;
    }

    public class BadgeInfo
    {
        public string BadgeName { get; set; }
        public int Count { get; set; }
    }

    public class UserInfo
    {
        public string NickName { get; set; }
        public float LevelExpTotal { get; set; }
        public float LevelExpCurrent { get; set; }
        public int Level { get; set; }
        public string AvatarUrl { get; set; }
        public int Soft { get; set; }
        public int Hard { get; set; }
        public string PlayerId { get; set; }
        public Dictionary<PowerUp, int> PowerUps { get; set; }
        public string Region { get; set; }
        public List<BadgeInfo> Badges { get; set; }
        public bool LogEnabled { get; set; }
        public bool Tester { get; set; }
        public bool Purchaser { get; set; }
        public string CheaterStatus { get; set; }
    }

    public class UserStatistic
    {
        public string Id { get; set; }
        public int IntelligenceTotal { get; set; }
        public int Rating { get; set; }
        public int Position { get; set; }
        public int TotalWins { get; set; }
        public int WinInARow { get; set; }
        public int WinInARowCurrent { get; set; }
        public int SoftTotalWin { get; set; }
        public int TotalWordsOf7Chars { get; set; }
    }

    public class LevelUpDto
    {
        public ConsumableResource Reward { get; set; }
        public int PrevLevel { get; set; }
        public int NewLevel { get; set; }
    }

    public class BonusNextTimeDto
    {
        public DateTime NextTime { get; set; }
        public DateTime CurrentTime { get; set; }
    }

    public class BonusClaimDto
    {
        public ConsumableResource Bonus { get; set; }
        public DateTime NextTime { get; set; }
        public DateTime CurrentTime { get; set; }
    }

    public class PlayerVideoStatusDto
    {
        public ConsumableResource Bonus { get; set; }
        public int ImpressionCap { get; set; }
        public DateTime NextTime { get; set; }
        public DateTime CurrentTime { get; set; }
    }

    public class MaintenanceInfoDto
    {
        public string Version { get; set; }
        public DateTime? MaintenanceStart { get; set; }
    }

    public class ServerTimeDto
    {
        public DateTime CurrentUtcTime { get; set; }
    }

    public class RewardedActionEntry : EntityBase
    {
        public int Gems { get; set; }
        public int Coins { get; set; }
        public int ExtraTime { get; set; }
        public int Hint { get; set; }
        public int ExtraLetter { get; set; }
        public int Spy { get; set; }
        public int MaxRepeat { get; set; }
    }

    public class ChatMessageDescription : EntityBase
    {
        public string Category { get; set; }
    }

    public class AchievementInfo : EntityBase
    {
        public string Next { get; set; }
        public int CurrentAmount { get; set; }
        public int GoalAmount { get; set; }
        public string ProgressType { get; set; }
    }

    public class LeaderboardEntry
    {
        public string PlayerId { get; set; }
        public string AvatarUrl { get; set; }
        public string Name { get; set; }
        public double Score { get; set; }
    }

    public class LeaderboardInfo
    {
        public LeaderboardEntry DayLeader { get; set; }
        public List<LeaderboardEntry> Top { get; set; }
        public LeaderboardEntry CurrentPlayer { get; set; }
        public int CurrentPlayerPlace { get; set; }
    }

    // Fields as in src/Scripts/Quests/Model/DailyQuestEntry.cs; the weekly quest has the same shape.
    public class QuestEntry
    {
        public string id;
        public string action;
        public int goalAmount;
        public int currentAmount;
        public string arena;
        public string rewardType;
        public int rewardAmount;
        public int value;
        public string expiredTime;
        public string status;
        public bool changeable;
        public bool clientTracked;
    }

    public class DailyQuestResponse
    {
        public List<QuestEntry> daily;
        public QuestEntry weekly;
    }
}
