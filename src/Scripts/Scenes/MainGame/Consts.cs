namespace Assets.Scripts.Scenes.MainGame
{
    public static class Consts
    {
        /// <summary>
        /// The number of digits in a private table's code.
        /// </summary>
        public const int BoardWidth = 4;
    }
}
