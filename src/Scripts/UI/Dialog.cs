/*
 * Dialogs the UI can show, implicitly numbered from CommonError = 0 to EnterName = 23. Any code
 * storing or comparing these as integers depends on this member order.
 */
namespace Assets.Scripts.UI
{
    public enum Dialog
    {
        CommonError,
        ConnectFacebook,
        FollowFacebook,
        InviteFriends,
        LobbyReturningRejected,
        FullTutorial,
        FirstTutorial,
        ExitGame,
        NotEnoughtMoney,
        QuestHelp,
        JoinPrivateTable,
        WordDefinition,
        FreeCoinsNotReady,
        FreeCoinsIsReady,
        Profile,
        ArenaRules,
        Preloader,
        Loading,
        Localization,
        RateApp,
        PlayWithFriends,
        TilesHelp,
        Achievements,
        EnterName,
    }
}
