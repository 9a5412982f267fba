// Stands in for namespaces the scripts only name in a using: DG.Tweening (DOTween) and
// UnityEngine.SocialPlatforms.
namespace DG.Tweening
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    internal static class Placeholder
    {
    }
}
