/*
 * None is the zero default; Place1 to Place3 follow as one to three.
 */
using System;

namespace Assets.Scripts.Domain
{
    [Serializable]
    public enum GameResultRank
    {
        None,
        Place1,
        Place2,
        Place3
    }
}
