/*
 * Viewer options that Potree.SetPointCloudViewerSettings sends in one call; each property starts
 * with a default value.
 */
using PNextThreeLoader.Enums;

namespace PNextThreeLoader;

public class PotreePointCloudViewerSettings
{
    public double PointCloudSize { get; set; } = 1;

    /// <summary>
    /// Held as a double, with a default of five million.
    /// </summary>
    public double PointCloudLimit { get; set; } = 5_000_000;

    public double MinNodeSize { get; set; } = 100;

    public double Brightness { get; set; } = 0;

    public PointSizeType PointSizeType { get; set; } = PointSizeType.FIXED;

    public PointShape PointShape { get; set; } = PointShape.SQUARE;
}
