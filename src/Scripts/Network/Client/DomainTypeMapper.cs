/*
 * Looks up, from an incoming event code, the .NET type its payload should be deserialized into.
 * The map is filled once at construction and then queried once per event code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Network.Client
{
    public class DomainTypeMapper
    {
        /// <summary>
        /// By mapping domain type represstation depending on event code, not only easy mapping occure,
        /// but relation between event and domain type of the data is defined explicitly as it should be.
        /// Returns domain type related to the event code.
        /// </summary>
        public DomainTypeMapper()
        {
            // The dictionary field initializer runs before this body, so the map already exists
            // here. Indexer assignment means a repeated code keeps the last type. Several codes
            // share one type: StartSearchPlayers and StopSearchPlayers both map to
            // GameDescription, and RequestGameState and GameStateSync both map to
            // GameStateSyncDto.
            map[EventCode.GamePlayerConnected] = typeof(Domain.GamePlayerInfo);
            map[EventCode.StartSearchPlayers] = typeof(Domain.GameDescription);
            map[EventCode.RequestLeaveRoom] = typeof(Domain.LeaveRoomRequest);
            map[EventCode.PlayerLeftRoom] = typeof(Domain.LeftPlayerInfo);
            map[EventCode.AckLeaveRoom] = typeof(Domain.LeaveRoomAck);
            map[EventCode.AckStartSession] = typeof(Domain.StartSessionAck);
            map[EventCode.StopSearchPlayers] = typeof(Domain.GameDescription);
            map[EventCode.RequestGameState] = typeof(Domain.Dto.GameStateSyncDto);
            map[EventCode.GameStateSync] = typeof(Domain.Dto.GameStateSyncDto);
            map[EventCode.WordAccepted] = typeof(Domain.SubmitedWord);
            map[EventCode.WordRejected] = typeof(Domain.SubmitedWord);
            map[EventCode.AckUsePowerUp] = typeof(Domain.UsedPowerUpResult);
            map[EventCode.AckRevenge] = typeof(Domain.GamePlayerInfo);
            map[EventCode.CancelRevenge] = typeof(Domain.GamePlayerInfo);
            map[EventCode.HeartBeat] = typeof(Domain.Dto.HeartBeatData);
            map[EventCode.JoinRoomError] = typeof(Domain.RoomErrorInfo);
            map[EventCode.StartRoomError] = typeof(Domain.RoomErrorInfo);
            map[EventCode.ChatMessage] = typeof(Domain.ChatMessage);
            map[EventCode.PlayoffStateSync] = typeof (Domain.Dto.PlayoffStateSyncDto);
        }

        /// <summary>
        /// Returns the mapped type, or logs a warning and returns null for any code not registered
        /// in the constructor, so callers must handle a null type.
        /// </summary>
        public Type GetType(EventCode code)
        {
            Type result;
            // TryGetValue leaves result null on a miss, and the null check below relies on that.
            map.TryGetValue(code, out result);
            if (result != null)
                return result;
            Debug.LogWarningFormat("Can't resolver incoming data type in event {0}",code);
            return null;
        }

        private IDictionary<EventCode,Type> map = new Dictionary<EventCode,Type>();
    }
}
