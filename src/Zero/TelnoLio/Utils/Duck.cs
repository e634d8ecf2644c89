// The touch dispatcher's receivers ("Duck"): what EasyDuck asks of each, and the per-finger phases.
namespace Zero.TelnoLio.Utils
{
    public interface Duck
    {
        void Update();
        bool CanDuck(DuckFinger finger);
        void OnStart(DuckFinger finger);
        void OnTouch(DuckFinger finger);
        void OnEnd(DuckFinger finger);
    }

    /// <summary>
    /// A finger slot's state; Wait marks a finger not seen this frame (it then ends).
    /// </summary>
    public enum DuckPhase
    {
        Began,
        Touch,
        Wait,
        Ended,
    }
}
