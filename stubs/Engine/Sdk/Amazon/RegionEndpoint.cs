// Stand-in for the AWS SDK's RegionEndpoint (SDK not available here): a named region.
namespace Amazon
{
    public class RegionEndpoint
    {
        public static readonly RegionEndpoint USEast1 = new RegionEndpoint("us-east-1");

        private RegionEndpoint(string systemName)
        {
            SystemName = systemName;
        }

        public string SystemName { get; }

        public override string ToString()
        {
            return SystemName;
        }
    }
}
