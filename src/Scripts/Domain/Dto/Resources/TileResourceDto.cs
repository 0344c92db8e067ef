/*
 * Tile resource with its name id and category strings.
 */
namespace Assets.Scripts.Domain.Dto.Resources
{
    public class TileResourceDto : ResourceBase
    {
        public string NameId { get; set; }
		public string Category { get; set; }
    }
}
