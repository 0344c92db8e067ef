namespace Assets.Scripts.Network.Client
{
    /// <summary>
    /// Numeric values are sent over the wire, so existing codes must never be renumbered or
    /// reordered.
    /// </summary>
    public enum EventCode
    {
        /// <summary>
        /// Must be the first event sent after the socket opens; AckStartSession answers it.
        /// </summary>
        RequestStartSession = 0, // After Successfull connection, client send server a request for starting the session
        AckStartSession = 1, // Confirmation about the creation and start of the session

        /// <summary>
        /// Sent every PingIntervalSec seconds to keep the connection alive.
        /// </summary>
        HeartBeat = 2, // Client send this signal to the server periodically to ensure the "aliveness" of the connection

        SearchPlayersRequest = 3, // Player want to play - placed into the pool of free player which want to play
        StartSearchPlayers = 4, // Starts the search of players to play with

        GamePlayerConnected = 5, // A new player connected to the game and will take part in the round
        StopSearchPlayers = 6, // Stops the search of other players for game.
        GameStarting = 7, // Game in startup state. Time to click 'Play' button

        RequestLeaveRoom = 8, // After ccompletion of the game the client send this request to the server to not to participate to round anymore
        AckLeaveRoom = 9, // Give a confirmation about the leaving of the player and cleans the game state in the server

        PlayerLeftRoom = 10, // Another player left room

        /// <summary>
        /// Sent only after all players have joined the round.
        /// </summary>
        RequestGameState = 11, // After round ready to begin for all player (2 players joined) for his round this event sent to server

        SubmitWord = 12, // Player submits a word
        WordRejected = 13, // Server rejected the word
        WordAccepted = 14, // Server accepted the word

        GameStateSync = 15, // Event to notify client that round ended and provide end results

        RequestUsePowerUp = 16, // Event to notify server about using of power up
        AckUsePowerUp = 17, // Event to notify that power up successfully used

        RequestRevenge = 18, // Event to notify server about Revenge request
        AckRevenge = 19, // Event to notify that player want to go to a new round
        CancelRevenge = 20, // Event to notify that player  not want to go to a new round

        /// <summary>
        /// Codes 21 to 25 cover private rooms; the error codes answer join and start requests.
        /// </summary>
        CreatePrivateRoom = 21,
        JoinPrivateRoom = 22,
        JoinRoomError = 23,
        StartPrivateRoom = 24,
        StartRoomError = 25,

        ChatMessage = 26,

        /// <summary>
        /// Marks the end of a tournament stage, such as a semi-final or final.
        /// </summary>
        PlayoffStateSync = 27, // Event to notify end of stage (semi-final or final of tournament)
    }
}
