/*
 * Base for resource DTOs, holding the shared info record whose meta values they read.
 */
namespace Assets.Scripts.Domain.Dto.Resources
{
    public class ResourceBase
    {
        public ResourceInfoDto Info { get; set; }
    }
}
