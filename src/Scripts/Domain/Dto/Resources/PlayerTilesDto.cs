/*
 * Tiles a player owns, as strings, and the active one.
 */
namespace Assets.Scripts.Domain.Dto.Resources
{
    public class PlayerTilesDto
    {
        public string[] OwnedTiles { get; set; }
        public string Active { get; set; }
    }
}
