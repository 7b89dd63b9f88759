/*
 * Wraps a JavaScript export object that is created from a registered Potree handle and used to
 * export or clip a box-shaped volume. CreateAsync constructs the wrapper and then registers it.
 * Registration passes the Potree's Reference to the module's create function, so that Potree must
 * already be registered. Later calls forward through the stored handle.
 */
using WELSAVEL.R2S.Core.DataTransfer;
using Microsoft.JSInterop;
using ThreeCS;

namespace PNextThreeLoader;

public class PotreeExport : IThreeReference, IAsyncDisposable
{
    private IJSObjectReference? _reference;

    public PotreeExport(IJSRuntime jSRuntime, Three three)
    {
        JSRuntime = jSRuntime;
        Three = three;
    }

    public static async Task<PotreeExport> CreateAsync(IJSRuntime jSRuntime, Three three, Potree potree)
    {
        var potreeExport = new PotreeExport(jSRuntime, three);
        await potreeExport.RegisterAsync(potree);
        return potreeExport;
    }

    public virtual IJSRuntime JSRuntime { get; }

    public virtual IJSObjectReference? Reference => _reference;

    public Three Three { get; }

    private async Task RegisterAsync(Potree potree)
    {
        // As in Potree, the module reference is disposed once the export object is created.
        await using var module = await JSRuntime.InvokeAsync<IJSObjectReference>("import", "./_content/PNextThreeLoader/js/potree-export.js");
        _reference = await module.InvokeAsync<IJSObjectReference>("create", potree.Reference);
    }

    public async ValueTask DisposeAsync()
    {
        if (_reference is not null)
        {
            await _reference.DisposeAsync();
        }
    }

    public async Task ExportVolumeAsync(WebGlRenderer renderer, Vector3D position, double width, double depth, double height)
    {
        // Position is split into X, Y and Z, followed by width, depth and height, so JavaScript
        // receives six plain numbers after the renderer.
        await _reference!.InvokeVoidAsync("exportVolume", renderer.Reference, position.X, position.Y, position.Z, width,
            depth, height);
    }

    /// <summary>
    /// Targets the given scene's JavaScript reference; ClipVolume sends the same number layout as
    /// ExportVolumeAsync.
    /// </summary>
    public async Task ClearClipAsync(Scene scene) => await _reference!.InvokeVoidAsync("clearClip", scene.Reference);

    public async Task ClipVolume(Scene scene, Vector3D position, double width, double depth, double height) => await _reference!.InvokeVoidAsync("clipVolume", scene.Reference, position.X, position.Y, position.Z, width, depth, height);
}
