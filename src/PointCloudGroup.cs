/*
 * Wraps a JavaScript point-cloud group in a ThreeCS Object3D. CreateAsync builds the wrapper and
 * registers it, asking the Potree object's JS reference to create the group and keeping the
 * returned handle in Reference. Dispose calls that handle to dispose the point clouds, then runs
 * the base disposal.
 */
using WELSAVEL.R2S.Model.DataTransfer;
using Microsoft.JSInterop;
using PNextThreeLoader.Enums;
using System.Numerics;
using System.Threading.Tasks.Sources;
using ThreeCS;
using System.Runtime.CompilerServices;

namespace PNextThreeLoader
{
    public partial class PointCloudGroup:ThreeCS.Object3D
    {
        private readonly Potree potree;

        public PointCloudGroup(Potree potree) => this.potree = potree;

        public static async Task<PointCloudGroup?> CreateAsync(Potree potree)
        {
            var pointCloudGroup = new PointCloudGroup(potree);
            // The result is never null here, despite the nullable return type.
            await pointCloudGroup.RegisterAsync();
            return pointCloudGroup;
        }
        public async Task Dispose() 
        {
            await Reference.InvokeVoidAsync("disposePointClouds");
            await base.DisposeAsync();
        }
        /// <summary>
        /// Must run before any call through Reference; CreateAsync does this.
        /// </summary>
        public async Task RegisterAsync()
        {
            Reference = await potree.Reference.InvokeAsync<IJSObjectReference>("createPointCloudGroup");
        }
    }
}
