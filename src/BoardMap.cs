/*
 * Saves and rebuilds a level's board art and board colliders. SnapTile and SnapCollider read the
 * children of parentSprites and parentCollider into TileMap and TileCollider records, passing
 * every number through LevelMaker.Round3DP. LoadTile and LoadCollider apply LevelMaker.UnRound to
 * those numbers and create one child object per record. BoardData maps sprites to tile types and
 * back. Loading never removes existing children, so Clear is what empties the board before a load.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoardMap : MonoBehaviour
{
    public Container container;
    public BoardData boardData;
    public Transform parentSprites;
    public Transform parentCollider;
    /// <summary>
    /// After a load these fields point at the caller's own list, so a later SnapTile or
    /// SnapCollider clears and refills that same list object.
    /// </summary>
    public List<TileMap> tiles = new List<TileMap>();
    public List<TileCollider> colliders = new List<TileCollider>();

    public void Clear()
    {
        tiles.Clear();

        colliders.Clear();

        // DestroyImmediate removes the child at once, so childCount drops on each pass; a deferred
        // Destroy would leave the count unchanged and this loop would never end.
        while (parentSprites.childCount > 0)
        {
            DestroyImmediate(parentSprites.GetChild(0).gameObject);
        }

        while (parentCollider.childCount > 0)
        {
            DestroyImmediate(parentCollider.GetChild(0).gameObject);
        }
    }

    #region Map
    public List<TileMap> SnapTile()
    {
        tiles.Clear();
        TileMap data = new TileMap();
        Transform t;
        // GetComponentsInChildren also returns a SpriteRenderer on parentSprites itself and, by
        // default, skips inactive children, so hidden tiles are not saved.
        foreach (var tile in parentSprites.GetComponentsInChildren<SpriteRenderer>())
        {
            t = tile.transform;
            data = new TileMap();
            data.type = ConvertSpriteToTile(tile.sprite);
            data.posx = LevelMaker.Round3DP(t.localPosition.x);
            data.posy = LevelMaker.Round3DP(t.localPosition.y);
            data.sclx = LevelMaker.Round3DP(t.localScale.x);
            data.scly = LevelMaker.Round3DP(t.localScale.y);
            data.rot = LevelMaker.Round3DP(t.localEulerAngles.z);

            tiles.Add(data);
        }
        return tiles;
    }

    public void LoadTile(List<TileMap> tileMap)
    {
        // Records are changed in place: each field is overwritten with its UnRound value, so
        // passing the same list to LoadTile a second time would apply UnRound twice.
        tiles = tileMap;
        TileMap tile;
        GameObject go;
        for (int i = 0; i < tiles.Count; i++)
        {
            tile = tiles[i];
            tile.posx = LevelMaker.UnRound(tile.posx);
            tile.posy = LevelMaker.UnRound(tile.posy);
            tile.sclx = LevelMaker.UnRound(tile.sclx);
            tile.scly = LevelMaker.UnRound(tile.scly);
            tile.rot = LevelMaker.UnRound(tile.rot);
            go = new GameObject("Tile");
            go.transform.SetParent(parentSprites);
            // A type with no entry in boardData gets a null sprite, which leaves the renderer
            // empty; sortingOrder places plain tiles under borders and borders under everything
            // else.
            go.AddComponent<SpriteRenderer>().sprite = ConvertTileToSprite(tile.type);
            go.GetComponent<SpriteRenderer>().sortingOrder = OrderTileMap(tile.type);
            go.transform.localPosition = new Vector3(tile.posx, tile.posy, 0);
            go.transform.localScale = new Vector3(tile.sclx, tile.scly, 1);
            go.transform.localEulerAngles = new Vector3(0, 0, tile.rot);

        }
    }

    public TileType ConvertSpriteToTile(Sprite img)
    {
        // The first entry whose sprite matches wins; a sprite that is not found falls back to
        // TileType.Tile.
        for (int i = 0; i < boardData.tiles.Length; i++)
        {
            if (img == boardData.tiles[i].img)
            {
                return boardData.tiles[i].type;
            }
        }
        return TileType.Tile;
    }

    public Sprite ConvertTileToSprite(TileType type)
    {
        // The first entry with the matching type wins; the result is null when boardData has no
        // entry for the type.
        for (int i = 0; i < boardData.tiles.Length; i++)
        {
            if (type == boardData.tiles[i].type)
            {
                return boardData.tiles[i].img;
            }
        }
        return null;
    }

    public int OrderTileMap(TileType type)
    {
        // Example: Tile draws at 1, Border at 3, and Tile2, Corner and Obstacle all fall to the
        // default of 4.
        switch (type)
        {
            case TileType.Tile:
                return 1;
            case TileType.Border:
                return 3;
            default:
                return 4;
        }
    }
    #endregion

    #region Collider
    public List<TileCollider> SnapCollider()
    {
        colliders.Clear();
        TileCollider data;
        Transform t;

        // Each collider is saved with its local position; which size fields and rotation get
        // filled depends on its exact runtime type.
        foreach (var collider in parentCollider.GetComponentsInChildren<Collider2D>())
        {
            t = collider.transform;
            data = new TileCollider();
            data.type = ConvertCollider2DToType(collider);
            data.posx = LevelMaker.Round3DP(t.localPosition.x);
            data.posy = LevelMaker.Round3DP(t.localPosition.y);

            if (collider.GetType() == typeof(CircleCollider2D))
            {
                data.type = ColliderType.Circle;
                CircleCollider2D circle = (CircleCollider2D)collider;
                // A circle keeps only its radius, in sizeX; sizeY and rot stay at their default of
                // 0.
                data.sizeX = LevelMaker.Round3DP(circle.radius);
            }
            else if (collider.GetType() == typeof(BoxCollider2D))
            {
                data.type = ColliderType.Box;
                BoxCollider2D box = (BoxCollider2D)collider;
                data.sizeX = LevelMaker.Round3DP(box.size.x);
                data.sizeY = LevelMaker.Round3DP(box.size.y);
                data.rot = LevelMaker.Round3DP(collider.transform.localEulerAngles.z);
            }
            else if (collider.GetType() == typeof(CapsuleCollider2D))
            {
                CapsuleCollider2D capsule = (CapsuleCollider2D)collider;
                // A capsule's direction is stored in the type itself, as CapsuleH or CapsuleV,
                // because TileCollider has no direction field.
                if (capsule.direction == CapsuleDirection2D.Horizontal)
                {
                    data.type = ColliderType.CapsuleH;
                }
                else
                {
                    data.type = ColliderType.CapsuleV;
                }
                data.sizeX = LevelMaker.Round3DP(capsule.size.x);
                data.sizeY = LevelMaker.Round3DP(capsule.size.y);
                data.rot = LevelMaker.Round3DP(collider.transform.localEulerAngles.z);
            }


            // Any other collider, such as a polygon, arrives here typed as Box by
            // ConvertCollider2DToType, with both sizes left at 0.
            colliders.Add(data);
        }
        return colliders;
    }

    public void LoadCollider(List<TileCollider> tileMap)
    {
        colliders = tileMap;
        TileCollider tile;
        GameObject go;
        for (int i = 0; i < colliders.Count; i++)
        {
            tile = colliders[i];
            tile.posx = LevelMaker.UnRound(tile.posx);
            tile.posy = LevelMaker.UnRound(tile.posy);
            tile.sizeX = LevelMaker.UnRound(tile.sizeX);
            tile.sizeY = LevelMaker.UnRound(tile.sizeY);
            tile.rot = LevelMaker.UnRound(tile.rot);
            go = new GameObject("Collider");
            go.transform.SetParent(parentCollider);
            go.transform.localPosition = new Vector3(tile.posx, tile.posy, 0);
            go.transform.localEulerAngles = new Vector3(0, 0, tile.rot);
            // Position and rotation are set before this switch, so a record of type None still
            // yields a positioned object named Collider with no collider component.
            switch(tile.type)
            {
                case ColliderType.Box :
                    go.AddComponent<BoxCollider2D>().size = new Vector2(tile.sizeX,tile.sizeY);
                    break;
                case ColliderType.CapsuleH:
                    go.AddComponent<CapsuleCollider2D>().size =new Vector2(tile.sizeX,tile.sizeY);
                    go.GetComponent<CapsuleCollider2D>().direction =CapsuleDirection2D.Horizontal;
                    break;
                case ColliderType.CapsuleV:
                    go.AddComponent<CapsuleCollider2D>().size = new Vector2(tile.sizeX, tile.sizeY);
                    go.GetComponent<CapsuleCollider2D>().direction = CapsuleDirection2D.Vertical;
                    break;
                case ColliderType.Circle:
                    go.AddComponent<CircleCollider2D>().radius = tile.sizeX;
                    break;
                default:
                    break;
            }
        }
    }

    public ColliderType ConvertCollider2DToType(Collider2D collider)
    {
        // Any collider that is not a circle, box or capsule maps to Box.
        if (collider.GetType() == typeof(CircleCollider2D))
        {
            return ColliderType.Circle;
        }
        else if (collider.GetType() == typeof(BoxCollider2D))
        {
            return ColliderType.Box;
        }
        else if (collider.GetType() == typeof(CapsuleCollider2D))
        {
            CapsuleCollider2D capsule = (CapsuleCollider2D)collider;
            if (capsule.direction == CapsuleDirection2D.Horizontal)
            {
                return ColliderType.CapsuleH;
            }
            else
            {
                return ColliderType.CapsuleV;
            }
        }
        return ColliderType.Box;
    }
    #endregion
}
