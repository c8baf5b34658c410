// Stand-in for small UnityEngine enums (Unity engine, not available here); values as Unity numbers them.
namespace UnityEngine
{
    /// <summary>
    /// These are subsets of Unity's enums, numbered as Unity numbers them; any member Unity has
    /// beyond these is missing here.
    /// </summary>
    public enum SystemLanguage
    {
        Arabic = 1,
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Turkish = 37,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        LinuxPlayer = 13,
    }

    public enum ParticleSystemCustomData
    {
        Custom1 = 0,
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        WorldSpace = 2,
    }

    public enum TouchPhase
    {
        Began = 0,
    }

    public enum RenderTextureFormat
    {
        Default = 7,
    }
}
