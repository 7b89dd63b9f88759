/*
 * Point coloring modes numbered 0 to 13 in declared order, with COMPOSITE fixed apart at 50.
 */
namespace PNextThreeLoader.Enums;

public enum PointColorType
{
    RGB,
    COLOR,
    DEPTH,
    HEIGHT,
    INTENSITY,
    INTENSITY_GRADIENT,
    LEVEL_OF_DETAIL,
    POINT_INDEX,
    CLASSIFICATION,
    RETURN_NUMBER,
    SOURCE,
    NORMAL,
    PHONG,
    RGB_HEIGHT,
    COMPOSITE = 50
}
