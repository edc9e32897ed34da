/*
 * Holds the vertex, UV and color arrays, a vertex count and the generator, handed together to a
 * MeshGeneratorDelegate callback.
 */
namespace Spine.Unity
{
    public delegate void MeshGeneratorDelegate(MeshGeneratorBuffers buffers);

    public struct MeshGeneratorBuffers
    {
        public int vertexCount;
        public UnityEngine.Vector3[] vertexBuffer;
        public UnityEngine.Vector2[] uvBuffer;
        public UnityEngine.Color32[] colorBuffer;
        public MeshGenerator meshGenerator;
    }
}
