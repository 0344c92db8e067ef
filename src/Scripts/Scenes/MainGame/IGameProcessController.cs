/*
 * Drives a game process through paired calls and events: start process, pre-round countdown, start
 * round, finish round and finish process. It can also open the power-up shop for a pack. It tracks
 * the last game id and whether a process is running, and finishing takes a
 * GameProcessFinishedType.
 */
using Assets.Scripts.Domain;
using System;

namespace Assets.Scripts.Scenes.MainGame
{
    public interface IGameProcessController
    {
        string LastGameId { get; set; }

        bool IsInGameProcess { get; }

        void ActivatePowerUpShop(PowerUpPack powerUpPack);

        event EventHandler StartingGameProcess;

        void StartGameProcess();

        event EventHandler<GameProcessFinishedArgs> GameProcessFinished;

        void FinishGameProcess(GameProcessFinishedType finishedType);

        event EventHandler<PowerUpArgs> PowerUpShopActivated;

        void StartPreRoundCountdown();

        event EventHandler StartingPreRoundCountdown;

        void StartGameRound();

        event EventHandler StartingGameRound;

        void FinishGameRound();

        event EventHandler GameRoundFinished;
    }
}
