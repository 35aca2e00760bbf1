/*
 * Ordered access tiers, from Everyone at zero up to God at three.
 */
namespace MelneNex
{
    public enum AccessLevel
    {
        Everyone = 0,
        Readonly = 1,
        Admin = 2,
        God = 3
    }
}
