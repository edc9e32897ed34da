// Stand-in for UnityEngine.Animator: nothing animates; Play records the state asked for.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Stand-in only (not a Unity API): the state named in the last Play call.
        public string playedState { get; private set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { playedState = stateName; }
    }
}
