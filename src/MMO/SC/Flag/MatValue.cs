/*
 * Holds a pair of integers, an earlier value and the current one.
 */
namespace MMO.SC.Flag
{
    public struct MatValue
    {
        public int pre;
        public int now;
        public MatValue(int pre, int now)
        {
            this.pre = pre;
            this.now = now;
        }
    }
}
