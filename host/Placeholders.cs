/*
 * Gives a blank object to each unset art field of the scripts under a root, found by reflection
 * over each script's own classes. Fill decides which fields qualify, IsArt matches a field's type
 * against a set of type names, and Blank builds the object and names it after the field. Fields
 * that already hold a value are left alone.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

// Art is not here: one generic step gives every unset art field (what the inspector would hold as an
// asset: materials, textures, sprites, clips, fonts, meshes...) of every script below a root a blank
// placeholder named after the field.
public static class Placeholders
{
    /// <summary>
    /// Types are matched by simple name, so a type of that name in any namespace counts. IsArt also
    /// checks base classes.
    /// </summary>
    static readonly HashSet<string> artTypes = new HashSet<string>
    {
        "Material", "Texture", "Texture2D", "Sprite", "AudioClip", "Font", "Mesh", "Shader", "AnimationClip"
    };

    public static void Fill(GameObject root)
    {
        // Passing true includes inactive objects, which the scene builders use for hidden panels
        // and texts.
        foreach (MonoBehaviour script in root.GetComponentsInChildren<MonoBehaviour>(true))
        {
            // Walks from the script's class up to the first class from Unity's own assembly.
            // DeclaredOnly makes each class list only its own fields, so no field is visited
            // twice.
            for (Type t = script.GetType(); t != null && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only public or [SerializeField] fields are filled, the ones Unity's
                    // inspector shows.
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                    {
                        continue;
                    }
                    Type ft = f.FieldType;
                    if (ft.IsArray && IsArt(ft.GetElementType()))
                    {
                        Array a = (Array)f.GetValue(script);
                        // A null array becomes an empty one. An existing array keeps its length
                        // and only its null slots are filled: slot 2 of a field named clips gets a
                        // blank named clips2.
                        if (a == null)
                        {
                            f.SetValue(script, Array.CreateInstance(ft.GetElementType(), 0));
                        }
                        else
                        {
                            for (int i = 0; i < a.Length; i++)
                            {
                                if (a.GetValue(i) == null)
                                {
                                    a.SetValue(Blank(ft.GetElementType(), f.Name + i), i);
                                }
                            }
                        }
                    }
                    else if (IsArt(ft) && f.GetValue(script) == null)
                    {
                        f.SetValue(script, Blank(ft, f.Name));
                    }
                }
            }
        }
    }

    static bool IsArt(Type t)
    {
        for (; t != null; t = t.BaseType)
        {
            if (artTypes.Contains(t.Name))
            {
                return true;
            }
        }
        return false;
    }

    public static object Blank(Type t, string name)
    {
        object o;
        try
        {
            // Passing true allows a nonpublic parameterless constructor. A type without one is
            // created with no constructor run at all.
            o = Activator.CreateInstance(t, true);
        }
        catch (MissingMethodException)
        {
            o = RuntimeHelpers.GetUninitializedObject(t);
        }
        UnityEngine.Object u = o as UnityEngine.Object;
        if (u != null)
        {
            u.name = name;
        }
        return o;
    }
}
