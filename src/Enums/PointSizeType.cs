/*
 * Lists three point-size modes, coded as integers 0 through 2.
 */
namespace PNextThreeLoader.Enums
{
    public enum PointSizeType
    {
        FIXED = 0,
        ATTENUATED = 1,
        ADAPTIVE = 2,
    }
}
