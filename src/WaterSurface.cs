/*
 * Scrolls the mesh's main texture sideways by time times speed each frame; speed 0.1 at 5 s gives
 * an offset of 0.5.
 */
using UnityEngine;

public class WaterSurface : MonoBehaviour
{
    public MeshRenderer mesh;
    public float speed;

    void OnMove()
    {
        Vector2 mainOffset = new Vector2(Time.time * speed, 0);
        mesh.material.mainTextureOffset = mainOffset;
    }
    // Update is called once per frame
    void Update()
    {
        OnMove();
    }
}
