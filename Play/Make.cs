/*
 * Builds GameObjects in code through chainable helpers. Obj makes a named object at a local
 * position under an optional parent. The extension methods add a sprite, a box collider, a
 * component with an optional setter callback, text or an animator, and return the object or the
 * new component for further wiring. Set writes a named instance field by reflection, private ones
 * included.
 */
using System;
using System.Reflection;
using TMPro;
using UnityEngine;

/// <summary>Short hands for composing objects in code, as a scene file would hold them.</summary>
static class Make
{
    public static GameObject Obj(string name, GameObject parent, float x, float y, float z = 0)
    {
        var g = new GameObject(name);
        // The parent is set before the position, so the coordinates count from the parent; a null
        // parent leaves the object at the root.
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    public static GameObject Inactive(this GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    /// <summary>A blank placeholder sprite named after the object, or as given.</summary>
    public static SpriteRenderer Sprite(this GameObject g, string sprite = null, float alpha = 1)
    {
        SpriteRenderer r = g.AddComponent<SpriteRenderer>();
        r.sprite = new Sprite(sprite ?? g.name);
        // An alpha of 0 keeps the sprite out of Player.Show, which skips fully transparent
        // sprites.
        r.color = new Color(1, 1, 1, alpha);
        return r;
    }

    public static GameObject Box(this GameObject g, float width, float height)
    {
        g.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return g;
    }

    public static T Add<T>(this GameObject g, Action<T> set = null) where T : Component, new()
    {
        T c = g.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    public static TextMeshPro Tmp(this GameObject g, string text = "")
    {
        return g.Add<TextMeshPro>(t => t.text = text);
    }

    public static UnityEngine.UI.Text Text(this GameObject g, string text = "")
    {
        return g.Add<UnityEngine.UI.Text>(t => t.text = text);
    }

    public static Animator Animator(this GameObject g, string entry = "")
    {
        return g.Add<Animator>(a => a.Entry = entry);
    }

    /// <summary>A field that the inspector shows though it is private ([SerializeField]).</summary>
    public static void Set(object target, string field, object value)
    {
        // Private fields declared only on a base class are not found by this lookup; GetField then
        // gives null and SetValue throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
