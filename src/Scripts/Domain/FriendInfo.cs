/*
 * Plain data holder for a friend's id, display name and avatar URL.
 */
namespace Assets.Scripts.Domain
{
    public class FriendInfo
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string AvatarUrl { get; set; }
    }
}
