// Stand-in for UnityEngine.SocialPlatforms.Impl: the game's scripts only name it in a using.
namespace UnityEngine.SocialPlatforms.Impl
{
    /// <summary>
    /// Empty here, unlike Unity's LocalUser, which has members.
    /// </summary>
    public class LocalUser { }
}
