// The game's scene, built in code as Unity's scene file would hold it: one object per manager and
// screen, the references the scripts read, the prefabs the pools and lists hand out, and the
// inspector values read from Resources/Inspector/<Type>.json. No game rule lives here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class GameScene
{
    static readonly Assembly Game = typeof(GameManager).Assembly;
    const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    // Objects of the scene that are not a manager any field leads to.
    static readonly Type[] ExtraRoots = { typeof(TouchBall), typeof(DragBoosters), typeof(UnityInAppsIntegration), typeof(RemoteController), typeof(GUI_Promotion), typeof(LevelMaker), typeof(FindObjectInLevel), typeof(PrefabMaker), typeof(CaptureScreenshot), typeof(RobotClans) };

    // Parts a component carries on its own object when it holds one of that type (two get a child each).
    static readonly Type[] OwnParts = { typeof(BuyProduct), typeof(Collider2D), typeof(Rigidbody2D), typeof(AudioSource), typeof(Animator) };

    // Screens the scene holds hidden until the game shows them.
    static readonly Type[] Hidden = { typeof(Popup), typeof(GUI_Play), typeof(GUI_ChatClan), typeof(GUI_CreateUserClan), typeof(GUI_CreateTeam), typeof(GUI_LoginFB), typeof(GUI_BonusClan) };

    // The prefabs: their root components and layer. Pools, block tables and scroll lists name them.
    static readonly Dictionary<string, (Type[] components, int layer)> Prefabs = new Dictionary<string, (Type[], int)>
    {
        ["Ball"] = (new[] { typeof(Ball) }, 8),
        ["BlockItem"] = (new[] { typeof(BlockItem) }, 9),
        ["Score"] = (new[] { typeof(AnimScore) }, 0),
        ["LightRender"] = (new[] { typeof(Lighting) }, 0),
        ["Bird"] = (new[] { typeof(BirdMovement) }, 0),
        ["Bubble"] = (new[] { typeof(BubbleMovement) }, 0),
        ["CollectItem"] = (new[] { typeof(CollectItemAnimation) }, 0),
        ["Explosion"] = (new[] { typeof(ParticleColor), typeof(Effect_Boom) }, 0),
        ["GlowColor"] = (new[] { typeof(ParticleColor), typeof(Effect_Boom) }, 0),
        ["EggColor"] = (new[] { typeof(ColorBlock) }, 9),
        ["Block"] = (new[] { typeof(SolidBlock) }, 9),
        ["Brick"] = (new[] { typeof(BrickBlock) }, 9),
        ["Bottle"] = (new[] { typeof(BottleBlock) }, 9),
        ["Pizza"] = (new[] { typeof(PizzaBlock) }, 9),
        ["Fish"] = (new[] { typeof(FishBlock) }, 9),
        ["CollectBlock"] = (new[] { typeof(CollectBlock) }, 9),
        ["CameraPoint"] = (new[] { typeof(CameraPoint) }, 0),
        ["CircleFan"] = (new[] { typeof(CircleFan) }, 9),
        ["InitBall"] = (new[] { typeof(Block) }, 0),
        ["Water"] = (new[] { typeof(Water), typeof(Block) }, 0),
        ["CrossExplosion"] = (new[] { typeof(LineEffect) }, 0),
        ["ReadyExplosion"] = (new Type[0], 0),
        ["RandomStar"] = (new Type[0], 0),
        ["GlowItem"] = (new Type[0], 0),
        ["ColorReadyBoom"] = (new Type[0], 0),
        ["Building"] = (new[] { typeof(MapBuilding) }, 0),
        ["Stage"] = (new[] { typeof(GUI_Stage) }, 5),
        ["ClanItem"] = (new[] { typeof(GUI_ClanUser), typeof(GUI_ClanGift) }, 5),
    };

    // Screens whose parts sit under the object of one of their fields, a canvas that starts hidden
    // until the screen shows it.
    static readonly Dictionary<string, string> Canvases = new Dictionary<string, string>
    {
        ["GUI_ClanManager"] = "canvasClan",
        ["DragBoosters"] = "parent",
    };

    // Shared screens that sit under another manager or screen than the first field leading to them.
    static readonly Dictionary<Type, Type> Parents = new Dictionary<Type, Type>
    {
        [typeof(GUI_Shop)] = typeof(GUIManager),
        [typeof(GUI_Daily)] = typeof(GUI_Map),
        [typeof(GUI_StageControler)] = typeof(GUI_Map),
        [typeof(EventSale)] = typeof(GUI_Map),
        [typeof(GUI_OfferPackage)] = typeof(GUIManager),
    };

    /// <summary>Whether a screen shows: one with a canvas of its own shows while that canvas does.</summary>
    public static bool Showing(MonoBehaviour screen)
    {
        if (!Canvases.TryGetValue(screen.GetType().Name, out string canvas)) return true;
        return screen.GetType().GetField(canvas).GetValue(screen) is Component c && c.gameObject.activeInHierarchy;
    }

    // Fields the scene fills otherwise than with a new child: with the prefab named, or not at all
    // (null: an optional reference the code falls back from).
    static readonly Dictionary<string, string> FieldValues = new Dictionary<string, string>
    {
        ["GUI_StageControler.prefab"] = "Stage",
        ["LevelMaker.prefabBall"] = "Ball",
        ["LoopScrollRect.viewport"] = null,
    };

    // Parts that sit in a group of their own, which the code shows and hides (x.transform.parent).
    static readonly HashSet<string> Grouped = new HashSet<string> { "GUI_ClanGift.img_slider" };

    // Parts of the UI whose own object is a RectTransform, as under a canvas.
    static readonly Type[] UiParts = { typeof(AnimationSprite) };

    readonly Dictionary<Type, Component> m_Shared = new Dictionary<Type, Component>();
    readonly Dictionary<string, GameObject> m_Prefabs = new Dictionary<string, GameObject>();
    readonly HashSet<Type> m_PrefabTypes = new HashSet<Type>(Prefabs.Values.SelectMany(p => p.components));
    GameObject m_PrefabRoot;

    public Camera camera;
    public readonly List<GameObject> roots = new List<GameObject>();

    public static GameScene Build()
    {
        Engine.Reset();
        Physics2D.Init();
        LayerMask.SetLayerName(8, "Ball");
        LayerMask.SetLayerName(9, "Block");
        var scene = new GameScene();
        scene.Create();
        return scene;
    }

    public T Get<T>() where T : Component { return (T)Get(typeof(T)); }
    public Component Get(Type type)
    {
        return m_Shared.TryGetValue(type, out Component c) ? c : m_Shared.Values.FirstOrDefault(type.IsInstanceOfType);
    }

    void Create()
    {
        m_PrefabRoot = new GameObject("Prefabs");
        m_PrefabRoot.SetActive(false);

        var cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        camera = cam.GetComponent<Camera>();
        camera.orthographicSize = 9.6f;
        cam.transform.position = new Vector3(0f, 0f, -10f);
        new GameObject("EventSystem", typeof(EventSystem));

        // Every manager first, so fields find them; GUIManager leads so screens sit under it.
        var types = Game.GetTypes().Where(t => !t.IsAbstract && IsSingleton(t)).OrderBy(t => t == typeof(GUIManager) ? 0 : 1).ThenBy(t => t.Name).Concat(ExtraRoots).ToList();
        foreach (Type t in types)
        {
            var go = new GameObject(t.Name);
            go.SetActive(false);
            m_Shared[t] = go.AddComponent(t);
            roots.Add(go);
        }
        foreach (Type t in types) Fill(m_Shared[t]);
        foreach (string key in Prefabs.Keys) MakePrefab(key);
        foreach (Type t in types) m_Shared[t].gameObject.SetActive(!IsHidden(t));
    }

    static bool IsSingleton(Type t)
    {
        for (Type b = t.BaseType; b != null; b = b.BaseType)
            if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(TSingleton<>)) return true;
        return false;
    }

    static bool IsHidden(Type t) { return Hidden.Any(h => h.IsAssignableFrom(t)); }

    /// <summary>Gives a component its inspector values and fills its unset references.</summary>
    void Fill(Component c, string place = null)
    {
        var asset = (place == null ? null : Resources.Load<TextAsset>("Inspector/" + place)) ?? Resources.Load<TextAsset>("Inspector/" + c.GetType().Name);
        if (asset != null) JsonUtility.FromJsonOverwrite(asset.text, c);
        if (c.GetType().Assembly != Game) return;
        if (MouseTarget(c.GetType()) && c.GetComponent<Collider2D>() == null) c.gameObject.AddComponent<CircleCollider2D>();
        FillFields(c, c, 0);
    }

    static bool MouseTarget(Type t)
    {
        return new[] { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton" }.Any(m => t.GetMethod(m, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null);
    }

    void FillFields(object target, Component owner, int depth)
    {
        for (Type t = target.GetType(); t != null && t.Assembly == Game; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(InstanceFields))
            {
                if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                if (f.IsDefined(typeof(HideInInspector)) && !typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                if (FieldValues.TryGetValue(t.Name + "." + f.Name, out string prefab))
                {
                    if (prefab != null && f.GetValue(target) == null) f.SetValue(target, MakePrefab(prefab));
                    continue;
                }
                bool many = t.GetFields(InstanceFields).Count(g => g.FieldType == f.FieldType) > 1;
                f.SetValue(target, Value(f.FieldType, f.GetValue(target), owner, f.Name, many, depth, f.IsDefined(typeof(HideInInspector))));
            }
        }
    }

    object Value(Type t, object v, Component owner, string name, bool many, int depth, bool runtime)
    {
        if (typeof(Component).IsAssignableFrom(t))
        {
            if (v != null && !(v is Object o && o == null)) return v;
            if (runtime) return null;
            return Reference(t, owner, name, many);
        }
        if (runtime) return v;
        if (t == typeof(GameObject)) return v ?? Child(owner, name).gameObject;
        if (t == typeof(Sprite)) return v ?? Blank(name);
        if (t == typeof(Texture2D) || t == typeof(Texture)) return v ?? new Texture2D(2, 2) { name = name };
        if (t == typeof(AudioClip)) return v ?? AudioClip.Create(name, 44100, 1, 44100, false);
        if (t == typeof(TextAsset)) return v;
        if (t == typeof(AnimationCurve)) return v ?? new AnimationCurve();
        if (t == typeof(Gradient)) return v ?? new Gradient();
        if (t == typeof(string)) return v ?? "";
        if (depth > 6) return v;
        if (t.IsArray)
        {
            Type e = t.GetElementType();
            Array a = (Array)v ?? Array.CreateInstance(e, 0);
            for (int i = 0; i < a.Length; i++) a.SetValue(Value(e, a.GetValue(i), owner, name + i, true, depth + 1, false), i);
            return a;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            Type e = t.GetGenericArguments()[0];
            IList list = (IList)v ?? (IList)Activator.CreateInstance(t);
            for (int i = 0; i < list.Count; i++) list[i] = Value(e, list[i], owner, name + i, true, depth + 1, false);
            return list;
        }
        if (t.Assembly == Game && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsEnum && !typeof(Object).IsAssignableFrom(t))
        {
            object record = v ?? Activator.CreateInstance(t);
            Prefab(record);
            FillFields(record, owner, depth + 1);
            return record;
        }
        return v;
    }

    // A pool or block table entry gets the prefab its name or type says.
    void Prefab(object record)
    {
        if (record is PoolObject pool && pool.prefab == null) pool.prefab = MakePrefab(pool.type.ToString());
        if (record is BlockByType block && block.prefab == null) block.prefab = MakePrefab(block.pool.ToString());
    }

    Component Reference(Type t, Component owner, string name, bool many)
    {
        if ((name == "cacheTransform" || name == "myTransform") && t == typeof(Transform)) return owner.transform;
        if (!many && OwnParts.Any(p => p.IsAssignableFrom(t)))
        {
            Component part = owner.GetComponent(t);
            if (part == null) Fill(part = owner.gameObject.AddComponent(Concrete(t)));
            return part;
        }
        if (t.Assembly == Game)
        {
            if (m_PrefabTypes.Contains(t)) return PrefabComponent(t);
            Component shared = many ? null : Get(t);
            if (shared != null) return shared;
            Type concrete = Concrete(t);
            if (concrete == null) return null;
            GameObject go = Child(Parents.TryGetValue(concrete, out Type parent) ? Get(parent) ?? owner : owner, name).gameObject;
            if (UiParts.Contains(concrete)) go.AddComponent<RectTransform>();
            Component c = go.AddComponent(concrete);
            if (!many) m_Shared[t] = c;
            if (IsHidden(concrete)) go.SetActive(false);
            Fill(c, owner.GetType().Name + "." + name);
            return c;
        }
        if (t == typeof(Transform)) return Child(owner, name);
        Transform at = Child(owner, name);
        if (Grouped.Contains(owner.GetType().Name + "." + name)) at = Child(at, name);
        Component made = at.gameObject.AddComponent(Concrete(t));
        if (made is SpriteRenderer sr) sr.sprite = Blank(name);
        if (made is Image img) img.sprite = Blank(name);
        // A button, toggle or input field carries its Image, its target graphic.
        if (made is Selectable sel && sel.targetGraphic == null)
        {
            Image graphic = made.gameObject.AddComponent<Image>();
            graphic.sprite = Blank(name);
            sel.targetGraphic = graphic;
            // A toggle's label.
            if (made is Toggle) Child(made, "Label").gameObject.AddComponent<Text>();
        }
        return made;
    }

    // Art is a blank placeholder: one unit square.
    static readonly Texture2D s_Blank = new Texture2D(4, 4);
    static Sprite Blank(string name)
    {
        Sprite s = Sprite.Create(s_Blank, new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f), 100f);
        s.name = name;
        return s;
    }

    // A reference to a prefab's own component (a field typed as a pooled or listed object).
    Component PrefabComponent(Type t)
    {
        string key = Prefabs.First(p => p.Value.components.Contains(t)).Key;
        return MakePrefab(key).GetComponent(t);
    }

    Transform Child(Component owner, string name)
    {
        Transform parent = owner.transform;
        if (Canvases.TryGetValue(owner.GetType().Name, out string canvas) && name != canvas)
        {
            FieldInfo f = owner.GetType().GetField(canvas);
            if (!(f.GetValue(owner) is Component c) || c == null) f.SetValue(owner, c = (Component)Value(f.FieldType, null, owner, canvas, false, 0, false));
            parent = c.transform;
        }
        var go = new GameObject(name);
        go.layer = owner.gameObject.layer;
        go.transform.SetParent(parent, false);
        if (name == canvas) go.SetActive(false);
        return go.transform;
    }

    static Type Concrete(Type t)
    {
        if (!t.IsAbstract) return t;
        if (t == typeof(Collider2D)) return typeof(CircleCollider2D);
        if (t == typeof(Renderer)) return typeof(SpriteRenderer);
        if (typeof(Graphic).IsAssignableFrom(t)) return typeof(Image);
        return Game.GetTypes().Concat(typeof(Object).Assembly.GetTypes()).FirstOrDefault(c => !c.IsAbstract && t.IsAssignableFrom(c));
    }

    public GameObject MakePrefab(string key)
    {
        if (m_Prefabs.TryGetValue(key, out GameObject made)) return made;
        var go = new GameObject(key);
        go.transform.SetParent(m_PrefabRoot.transform, false);
        m_Prefabs[key] = go;
        if (Prefabs.TryGetValue(key, out var def))
        {
            go.layer = def.layer;
            // A UI row (layer 5) is laid out by its RectTransform.
            if (def.layer == 5) go.AddComponent<RectTransform>();
            foreach (Type t in def.components) go.AddComponent(t);
            foreach (Type t in def.components) Fill(go.GetComponent(t));
        }
        else
        {
            go.AddComponent<Effect_Boom>().timeLife = 1f;
        }
        Resources.Register(key, go);
        return go;
    }
}
