// Stand-in for UnityEngine.WrapMode (how curves and animations behave outside their range).
namespace UnityEngine
{
    public enum WrapMode
    {
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }
}
