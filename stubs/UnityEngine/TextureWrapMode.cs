// A stand-in for the Unity engine's TextureWrapMode, with only the values the library uses.

namespace UnityEngine
{
    public enum TextureWrapMode
    {
        Repeat,
        Clamp
    }
}
