// Stand-in for UnityEngine's KeyCode (Unity engine, not available here); values as Unity numbers them.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        G = 103,
        S = 115,
    }
}
