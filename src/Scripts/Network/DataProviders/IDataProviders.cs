/*
 * Event data types for chat messages, reward claims, rewarded actions and achievements; each takes
 * its values in the constructor and exposes them through properties with no public setter.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Errors.Exceptions;
using Assets.Scripts.Scenes.MainGame;
using UnityEngine;

namespace Assets.Scripts.Network.DataProviders
{
    public class ChatMessagesReceivedEventArgs : EventArgs
    {
        public ChatMessagesReceivedEventArgs(IEnumerable<ChatMessageDescription> messages)
        {
            // The sequence is kept by reference, so a lazy sequence is evaluated only when a
            // subscriber enumerates it.
            Messages = messages;
        }

        public IEnumerable<ChatMessageDescription> Messages { get; private set; }
    }

    public class ClaimRewardResultReceivedArgs : EventArgs
    {
        /// <summary>
        /// Get-only, so the value cannot change even inside the class once the constructor has run.
        /// </summary>
        public bool Result { get; }

        public ClaimRewardResultReceivedArgs(bool result) => Result = result;
    }

    public class RewardedActionsReceivedArgs : EventArgs
    {
        /// <summary>
        /// The private setter only guards reassignment; the list itself is shared with whoever
        /// passed it in and can still be modified.
        /// </summary>
        public List<RewardedActionEntry> Actions { get; private set; }
        
        public RewardedActionsReceivedArgs(List<RewardedActionEntry> actions)
        {
            Actions = actions;
        }
    }

    public class RewardedActionStatusReceivedArgs : EventArgs
    {
        public RewardedActionEntry Action { get; private set; }
        public int UsedCount { get; private set; }

        public RewardedActionStatusReceivedArgs(RewardedActionEntry action, int usedCount)
        {
            Action = action;
            UsedCount = usedCount;
        }
    }

    /// <summary>
    /// Derives from the status args, so a handler written for RewardedActionStatusReceivedArgs also
    /// accepts claim results and can read Success on top.
    /// </summary>
    public class RewardedActionClaimResultReceivedArgs : RewardedActionStatusReceivedArgs
    {
        public bool Success { get; private set; }
        
        public RewardedActionClaimResultReceivedArgs(bool success, RewardedActionEntry action, int usedCount)
            : base(action, usedCount)
        {
            Success = success;
        }
    }

    public class AchievementsReceivedEventArgs : EventArgs
    {
        public IEnumerable<AchievementInfo> Achievements { get; private set; }

        public AchievementsReceivedEventArgs(IEnumerable<AchievementInfo> achievements)
        {
            Achievements = achievements;
        }
    }
}
