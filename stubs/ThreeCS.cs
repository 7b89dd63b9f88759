// Stand-in for ThreeCS, a C# wrapper of three.js that can't be had: what src/ and the example call.
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace ThreeCS;

public interface IThreeReference
{
    IJSRuntime JSRuntime { get; }
    IJSObjectReference? Reference { get; }
    Three Three { get; }
}

public interface ICamera
{
    IJSObjectReference? Reference { get; }
}

public class Three(IJSRuntime jSRuntime)
{
    public async Task<(WebGlRenderer, Scene, ICamera)> StartAsync(ElementReference canvas)
    {
        var host = await jSRuntime.InvokeAsync<IJSObjectReference>("import", "./_content/ThreeCS/host.js");
        var references = await host.InvokeAsync<IJSObjectReference[]>("start", canvas);
        return (new(references[0]), new(references[1]), new PerspectiveCamera(references[2]));
    }
}

public record WebGlRenderer(IJSObjectReference Reference);

public record PerspectiveCamera(IJSObjectReference? Reference) : ICamera;

public record Scene(IJSObjectReference Reference);

public class Object3D : IAsyncDisposable
{
    public IJSObjectReference? Reference { get; protected set; }

    public ValueTask DisposeAsync() => Reference?.DisposeAsync() ?? ValueTask.CompletedTask;
}
