/*
 * Holds a handle to a JavaScript point cloud object and forwards calls to it. CreateAsync builds
 * the wrapper and then registers it by importing the interop module and storing the object that
 * the module's create function returns. Every other call goes through that stored handle, so it
 * must come after registration. Group, renderer and camera arguments are passed as their own
 * JavaScript references.
 */
using System.Numerics;
using WELSAVEL.R2S.Model.DataTransfer.DataTransferObjects.PointClouds;
using Microsoft.JSInterop;
using ThreeCS;

namespace PNextThreeLoader;

public class Potree : IThreeReference, IAsyncDisposable
{
    private IJSObjectReference? _reference;

    public Potree(IJSRuntime jSRuntime, Three three)
    {
        JSRuntime = jSRuntime;
        Three = three;
    }

    /// <summary>
    /// Use this rather than the constructor alone, which leaves Reference null until RegisterAsync
    /// has run.
    /// </summary>
    public static async Task<Potree> CreateAsync(IJSRuntime jSRuntime, Three three)
    {
        var potree = new Potree(jSRuntime, three);
        await potree.RegisterAsync();
        return potree;
    }

    public virtual IJSRuntime JSRuntime { get; }

    public virtual IJSObjectReference? Reference => _reference;

    private async Task RegisterAsync()
    {
        // The module reference is disposed once its create function has returned the object kept here.
        await using var module = await JSRuntime.InvokeAsync<IJSObjectReference>("import", "./_content/PNextThreeLoader/js/potree.interop.js");
        _reference = await module.InvokeAsync<IJSObjectReference>("create");
    }

    public async ValueTask DisposeAsync()
    {
        // A wrapper that was never registered has nothing to release.
        if (_reference is not null)
        {
            await _reference.DisposeAsync();
        }
    }

    public async Task<PointCloudGroup> CreatePointCloudGroupAsync()
    {
        return await PointCloudGroup.CreateAsync(this);
    }

    public async Task LoadPointCloudAsync(PointCloudGroup group, string path, string filename, string uniqueName)
    {
        await _reference!.InvokeVoidAsync("loadPointCloud", group.Reference, path, filename, uniqueName);
    }

    public async Task UnloadPointCloudAsync(PointCloudGroup group, string uniqueName) => await _reference!.InvokeVoidAsync("unloadPointCloud", group.Reference, uniqueName);

    public async Task SetCustomAuthorizationHeader(string header) => await _reference!.InvokeVoidAsync("setCustomAuthorizationHeader", header);

    public async Task SetPointCloudViewerSettings(PotreePointCloudViewerSettings settings) => await _reference!.InvokeVoidAsync("setPointCloudViewerSettings", settings);

    public Three Three { get; }

    /// <summary>
    /// Sends the mouse position as two separate numbers and reads the JavaScript result back as
    /// PositionAndNormal.
    /// </summary>
    public async Task<PositionAndNormal> RayPickPoint(WebGlRenderer renderer, ICamera camera, Vector2 mouse) => await _reference!.InvokeAsync<PositionAndNormal>("pickPoint", renderer.Reference, camera.Reference, mouse.X, mouse.Y);
}
