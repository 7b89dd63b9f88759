// Stand-ins for the data transfer objects that src/ uses from namespaces that can't be had.
using WELSAVEL.R2S.Core.DataTransfer;

namespace WELSAVEL.R2S.Core.DataTransfer
{
    public record Vector3D(double X, double Y, double Z);
}

namespace WELSAVEL.R2S.Model.DataTransfer.DataTransferObjects.PointClouds
{
    public record PositionAndNormal(Vector3D Position, Vector3D Normal);
}
