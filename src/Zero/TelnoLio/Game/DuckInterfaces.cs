// What the pooled loader ("Duck") asks of the objects it loads for: load results and the distance that orders them.
using UnityEngine;

namespace Zero.TelnoLio.Game
{
    public interface ILoad
    {
        void OK();
        void Crash(string log = "");
    }

    public interface ILen
    {
        float GetLen(Transform tr);
    }
}
