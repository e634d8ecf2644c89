// Stand-in for the namespaces UnityEngine.Audio and UnityEngine.Assertions, which the code only imports.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
