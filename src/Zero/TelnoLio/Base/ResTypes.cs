// The resource manager's kinds, priorities and completion callbacks.
namespace Zero.TelnoLio.Base
{
    /// <summary>
    /// Content kinds of a resource item; the values rise in order, a larger value being a higher kind.
    /// </summary>
    public enum RIContentType
    {
        RICT_UNDEFINE,
        RICT_RESOBJ,
        RICT_AB,
        RICT_AB_RESOBJ,
        RICT_AB_ASYNC_RESOBJ,
        RICT_AB_RESOBJLIST,
        RICT_AB_SETERROR,
    }

    public enum BaseResLoadType
    {
        BRLT_Undefined,
        BRLT_ResourceLoad,
        BRLT_ABLoad,
        BRLT_ABCacheLoad,
    }

    /// <summary>
    /// One load queue per value, emptied from 0 up: the values stay within 0..2.
    /// </summary>
    public enum LoadPriority
    {
        High = 0,
        Normal = 1,
        Low = 2,
    }

    public delegate void BasicResSetFinished(bool result);

    public delegate void ResSetFinished(ResSetParam rsParam);
}
