// Stand-in for the UnityEngine.Rendering namespace: src/SortingLayer.cs imports it and uses nothing from it.
namespace UnityEngine.Rendering
{
    internal static class RenderingNamespace { }
}
