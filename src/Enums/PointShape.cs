/*
 * Point shapes, with SQUARE as 0 and CIRCLE as 1.
 */
namespace PNextThreeLoader.Enums;

public enum PointShape
{
    SQUARE,
    CIRCLE
}
