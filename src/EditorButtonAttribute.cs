/*
 * Attribute limited to methods, deriving from Unity's PropertyAttribute and carrying no data.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method)]
public class EditorButtonAttribute : PropertyAttribute
{
    public EditorButtonAttribute()
        : base()
    {
    }
}
