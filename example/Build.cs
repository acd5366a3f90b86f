using System.Collections.Generic;
using UnityEngine;

// Small helpers the scene builders share: objects, prefabs, colliders, bodies and blank art.
public static class Build
{
    static Sprite blank;

    // A blank 1x1 placeholder sprite (one shared instance).
    public static Sprite BlankSprite
    {
        get
        {
            if (blank == null)
                blank = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            return blank;
        }
    }

    // A new object named name under parent (if any) at pos (local to parent when parented).
    public static GameObject Obj(string name, Transform parent = null, Vector2 pos = default)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent);
            go.transform.localPosition = pos;
        }
        else
            go.transform.position = pos;
        return go;
    }

    // A new object under parent holding component T, returned.
    public static T Add<T>(string name, Transform parent = null, Vector2 pos = default) where T : Component
    {
        return Obj(name, parent, pos).AddComponent<T>();
    }

    // A particle system under parent.
    public static ParticleSystem PS(string name, Transform parent, Vector2 pos = default)
    {
        return Add<ParticleSystem>(name, parent, pos);
    }

    // A layer's number, by its name.
    public static int Layer(string name)
    {
        return LayerMask.NameToLayer(name);
    }

    // A prefab asset root (never live; Instantiate makes live clones).
    public static GameObject Prefab(string name)
    {
        return GameObject.CreatePrefab(name);
    }

    // An axis-aligned box collider w by h.
    public static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = false)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    // A circle collider of radius r.
    public static CircleCollider2D Circle(GameObject go, float r, bool trigger = false)
    {
        CircleCollider2D c = go.AddComponent<CircleCollider2D>();
        c.radius = r;
        c.isTrigger = trigger;
        return c;
    }

    // A rigidbody; dynamic unless kinematic, with the given gravity scale.
    public static Rigidbody2D Body(GameObject go, float gravity = 1f, bool kinematic = false)
    {
        Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
        rb.gravityScale = gravity;
        rb.isKinematic = kinematic;
        return rb;
    }

    // A sprite renderer showing the blank sprite.
    public static SpriteRenderer Sprite(GameObject go)
    {
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = BlankSprite;
        return sr;
    }

    // A solid block (ground, wall) w by h at pos on layer (by name, if given).
    public static GameObject Block(string name, Transform parent, Vector2 pos, float w, float h, string layer = null)
    {
        GameObject go = Obj(name, parent, pos);
        Box(go, w, h);
        Sprite(go);
        if (layer != null)
            go.layer = LayerMask.NameToLayer(layer);
        return go;
    }

    // An Animator on go (placeholder controller; triggers drive the registered animation events).
    public static Animator Anim(GameObject go)
    {
        return go.AddComponent<Animator>();
    }

    // A list from items.
    public static List<T> List<T>(params T[] items)
    {
        return new List<T>(items);
    }
}
