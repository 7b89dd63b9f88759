using WELSAVEL.R2S.Model.DataTransfer;
using Microsoft.JSInterop;
using PNextThreeLoader.DataTransfer.Global;
using PNextThreeLoader.Enums;
using System.Numerics;
using System.Threading.Tasks.Sources;
using ThreeCS;
using ThreeCS.Extras;
using ThreeCS.Extras.Loaders;
using ThreeCS.Extras.Controls;
using ThreeCS.Math;
using ThreeCS.Objects;
using ThreeCS.Renderers;
using ThreeCS.Scenes;
using PNextThreeLoader.Entity;
using static ThreeCS.Extras.Controls.OrbitControls;
using System.Runtime.CompilerServices;
using PNextThreeLoader.Entity.Jsobj;
using PNextThreeLoader.Entity.Potree;

namespace PNextThreeLoader
{
    public partial class PointCloudGroup:ThreeCS.Object3D
    {


        /// <summary>
        /// Builds the group and awaits registration, so a returned instance always holds a
        /// browser-side reference. Never returns null despite the nullable type.
        /// </summary>
        public static async Task<PointCloudGroup?> Create(IJSObjectReference potree)
        {
            var pointCloudGroup = new PointCloudGroup(potree);
            await pointCloudGroup.RegisterAsync();
            return pointCloudGroup;
        }
        /// <summary>
        /// Frees the browser-side clouds before the base disposal, since the reference must still
        /// be live for that call.
        /// </summary>
        public async Task Dispose() 
        {
            await Reference.InvokeVoidAsync("disposePointClouds");
            await base.DisposeAsync();
        }
        /// <summary>
        /// Must run before any call through Reference; Create does this.
        /// </summary>
        public async Task RegisterAsync()
        {
            Reference = await potree.Reference.InvokeAsync<IJSObjectReference>("createPointCloudGroup");
        }
    }
}
