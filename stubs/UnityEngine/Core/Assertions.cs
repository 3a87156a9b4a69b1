// Stand-in for UnityEngine.Assertions (Unity engine, not available here): the namespace the game imports; nothing in it is called.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
