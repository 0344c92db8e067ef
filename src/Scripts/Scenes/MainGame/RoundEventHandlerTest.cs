/*
 * Emulates a running game by implementing the round, timer, bonus-char, game-data and game-event
 * interfaces and raising their events on a schedule from TestUtils data. Start launches
 * RoundEmulation, which for each round picks a random word and bonus letter, raises
 * WaitForAllReady and RoundStart, enables time adding later, starts random score events, counts
 * Current down once per second, and raises RoundFinish. After all rounds it raises StopGame and
 * then ready-to-restart for players "2" and "3". Calls such as RunGame, ActivateIncreaseTime and
 * ActivateBonusChar raise their events immediately.
 */
using System;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Network.DataProviders.PowerupsProviders;
using Assets.Scripts.Domain;
using System.Collections;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Test;

namespace Assets.Scripts.Scenes.MainGame
{
public class RoundEventHandlerTest : MonoBehaviour, IRoundEventHandler, ITimeIncreaseEventHandler, IBonusCharDataProvider, IGameDataProvider, IGameEventHandler
{
    /// <summary>
    /// Supplies the RoundPart stamped on emulated score events.
    /// </summary>
    GameTimer _timer;

    Coroutine _testScoreCoroutine;

	[Zenject.Inject]
	void Init(GameTimer gameTimer)
	{
        _timer = gameTimer;
	}
	
	/// <summary>
	/// The game id is not used; StartGame always carries TestUtils.GameDescription.
	/// </summary>
	public void RunGame(string gameId)
    {
        OnStartGame(new StartGameArgs(TestUtils.GameDescription));
    }

    public void ReadyToRestart()
    {
        OnPlayerReadyToRestart(new PlayerConnectedArgs(new GamePlayerInfo { PlayerId = "1" }));
    }

    /// <summary>
    /// Used both as the seconds ActivateIncreaseTime adds and in AllowTimer's delay (15 + 5 = 20 s
    /// by default).
    /// </summary>
    public int SecToAddTemp = 15;

    /// <summary>
    /// Raises 50 score changes 5 s apart for random players; iteration i gives CurrentScore i + 1
    /// and TotalScore 2i, so i = 0 gives 1 and 0.
    /// </summary>
    private IEnumerator TestScore()
    {
        RoundUserInfo[] players = TestUtils.RoundDescription.Players;

        System.Random r = new System.Random(Time.frameCount);

        for (int i = 0; i < 50; i++)
        {
            RoundUserInfo player = players[r.Next(0, players.Length)];
            
            SubmitedWord wordResult = new SubmitedWord
            {
                PlayerId = player.PlayerId,
                CurrentScore = i + 1,
                TotalScore = i * 2,
                RoundPart = _timer.Part,
                Word = "человек" 
            };

            OnPlayerScoreChanged(new PlayerScoreChangedArgs(wordResult));

            yield return new WaitForSeconds(5);
        }
    }

    public void SubmitWord(string word)
    {
        Debug.LogFormat("Word submitted: {0}", word);
    }

    private void Start()
    {
        StartCoroutine(RoundEmulation());
    }

    private string[] _wordsRandom = new[] {"ЧЕЛОВЕК", "ПАРАХОД", "СЕГОДНЯ", "БАТЮШКА","САМБУКА", "КУРОЧКА", "СЛОВАРЬ", "РЕМЕШОК" };

    char _randomCharRu;

    private IEnumerator RoundEmulation()
    {
        for (int i = 0; i < TestUtils.GameDescription.RoundsCount; i++)
        {
            RoundDescription round = TestUtils.RoundDescription;
            round.Word = _wordsRandom.OrderBy(x => UnityEngine.Random.value).First();
            // Range with int bounds excludes the maximum, so codes 1040 to 1071 are the Cyrillic
            // capital letters matching the uppercase words.
            _randomCharRu = (char)UnityEngine.Random.Range(1040, 1072);
            round.BonusChar = _randomCharRu;
            OnWaitForAllReady(new WaitForRoundStartArgs(round));
            Debug.Log("Wait for all ready...");
            yield return new WaitForSeconds(0.5f);
            
            OnRoundStart(new StartRoundArgs());
            StartCoroutine(AllowTimer());

            Debug.LogFormat("Wait game sec = {0}", round.TimeSec);

            yield return new WaitForSeconds(5);

            // Stops the previous round's score loop so only one runs at a time.
            if (_testScoreCoroutine != null)
                StopCoroutine(_testScoreCoroutine);
            _testScoreCoroutine = StartCoroutine(TestScore());

            // Current counts down from the round's TimeSec in whole seconds, one step per second.
            Current = round.TimeSec;

            while (Current > 0)
            {
                yield return new WaitForSeconds(1);
                --Current;
            }

            RoundResult roundResult = TestUtils.RoundResult;
            roundResult.TotalRounds = TestUtils.GameDescription.RoundsCount;
            roundResult.RoundNum = i + 1;

            OnRoundFinish(new FinishRoundArgs(roundResult));

            Debug.Log("Round results");
            // Waits out the results screen before the next round.
            yield return new WaitForSeconds(roundResult.ResultScreenTimeout);
        }

        OnStopGame(new StopGameArgs(TestUtils.GameResult));

        yield return new WaitForSeconds(5);

        Debug.Log("Player 2 ready restart");
        OnPlayerReadyToRestart(new PlayerConnectedArgs(new GamePlayerInfo() { PlayerId = "2" }));
        yield return new WaitForSeconds(3);

        Debug.Log("Player 3 ready restart");
        OnPlayerReadyToRestart(new PlayerConnectedArgs(new GamePlayerInfo() { PlayerId = "3" }));
    }

    /// <summary>
    /// Raises time-adding-allowed once, SecToAddTemp + 5 seconds after the round starts.
    /// </summary>
    private IEnumerator AllowTimer()
    {
        yield return new WaitForSeconds(SecToAddTemp + 5);

        OnTimeAddingAllowedChanged(new TimeAddingAllowedChangedArgs(true));
    }

    public float Current;

    public event EventHandler<StartRoundArgs> RoundStart;
    public event EventHandler<FinishRoundArgs> RoundFinish;
    public event EventHandler<WaitForRoundStartArgs> WaitForAllReady;
    public event EventHandler<StartGameArgs> StartGame;
    public event EventHandler<StopGameArgs> StopGame;
    public event EventHandler PlayersInitialized;

    public void FirePlayersInitialized()
    {
    }

    /// <summary>
    /// Each raiser copies the event to a local before the null check, so an unsubscribe between
    /// check and call cannot null it.
    /// </summary>
    protected virtual void OnRoundFinish(FinishRoundArgs e)
    {
        EventHandler<FinishRoundArgs> handler = RoundFinish;
        if (handler != null)
            handler(this, e);
    }

    protected virtual void OnWaitForAllReady(WaitForRoundStartArgs e)
    {
        EventHandler<WaitForRoundStartArgs> handler = WaitForAllReady;
        if (handler != null)
            handler(this, e);
    }

    protected virtual void OnRoundStart(StartRoundArgs e)
    {
        EventHandler<StartRoundArgs> handler = RoundStart;
        if (handler != null)
            handler(this, e);
    }

    protected virtual void OnStartGame(StartGameArgs e)
    {
        EventHandler<StartGameArgs> handler = StartGame;
        if (handler != null)
            handler(this, e);
    }

    protected virtual void OnStopGame(StopGameArgs e)
    {
        EventHandler<StopGameArgs> handler = StopGame;
        if (handler != null)
            handler(this, e);
    }

    public event EventHandler TimeIncreaseRequested;
    public event EventHandler<TimeIncreasedArgs> TimeIncreased;
    public event EventHandler<TimeAddingAllowedChangedArgs> TimeAddingAllowedChanged;

    public void ActivateIncreaseTime()
    {
        OnTimeIncreased(new TimeIncreasedArgs(SecToAddTemp));
    }

    protected virtual void OnTimeIncreased(TimeIncreasedArgs e)
    {
        EventHandler<TimeIncreasedArgs> handler = TimeIncreased;
        if (handler != null)
            handler(this, e);
    }

    public event EventHandler BonusCharRequested;
    public event EventHandler<BonusCharActivatedArgs> BonusCharActivated;
    public event EventHandler<PlayerScoreChangedArgs> PlayerScoreChanged;
    public event EventHandler<PlayerConnectedArgs> PlayerReadyToRestart;

    /// <summary>
    /// Uses the bonus letter chosen for the current round in RoundEmulation.
    /// </summary>
    public void ActivateBonusChar()
    {
        OnBonusCharActivated(new BonusCharActivatedArgs( _randomCharRu));
    }

    protected virtual void OnBonusCharActivated(BonusCharActivatedArgs e)
    {
        EventHandler<BonusCharActivatedArgs> handler = BonusCharActivated;
        if (handler != null)
            handler(this, e);
    }
    protected virtual void OnPlayerScoreChanged(PlayerScoreChangedArgs e)
    {
        EventHandler<PlayerScoreChangedArgs> handler = PlayerScoreChanged;
        if (handler != null)
            handler(this, e);
    }

    protected virtual void OnPlayerReadyToRestart(PlayerConnectedArgs e)
    {
        EventHandler<PlayerConnectedArgs> handler = PlayerReadyToRestart;
        if (handler != null)
            handler(this, e);
    }

    protected virtual void OnTimeAddingAllowedChanged(TimeAddingAllowedChangedArgs e)
    {
        EventHandler<TimeAddingAllowedChangedArgs> handler = TimeAddingAllowedChanged;
        if (handler != null) handler(this, e);
    }
}
}
