/*
 * Spine contracts for updatable objects, constraints exposing an order, and atlas page texture
 * loading and unloading.
 */
namespace Spine
{
    public interface IUpdatable
    {
        void Update();
    }

    public interface IConstraint : IUpdatable
    {
        int Order { get; }
    }

    public interface TextureLoader
    {
        void Load(AtlasPage page, string path);
        void Unload(object texture);
    }
}
