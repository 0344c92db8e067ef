// Stand-in for the AWS SDK's credentials (SDK not available here): Cognito credentials keep the pool id and region.
using Amazon.Runtime;

namespace Amazon.Runtime
{
    public abstract class AWSCredentials
    {
    }
}

namespace Amazon.CognitoIdentity
{
    public class CognitoAWSCredentials : AWSCredentials
    {
        public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
        {
            IdentityPoolId = identityPoolId;
            Region = region;
        }

        public string IdentityPoolId { get; }

        public RegionEndpoint Region { get; }
    }
}
