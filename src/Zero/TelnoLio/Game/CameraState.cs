// The game camera's modes: default, lock-on, god view, over-the-shoulder, focus on both.
namespace Zero.TelnoLio.Game
{
    public enum CameraState
    {
        默认,
        锁定模式,
        上帝模式,
        肩扛模式,
        聚焦模式,
    }
}
