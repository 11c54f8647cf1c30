/*
 * Supplies the per-frame and fixed-step delta times a tween clock runs on.
 */
namespace Hive.TimeUtils
{
    public interface ITimeManager
    {
        float GetDeltaTime();
        float GetFixedDeltaTime();
    }
}
