using System;

/// <summary>
/// Marks a serialized field the inspector shows but does not let the designer edit.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ReadOnlyInEditorAttribute : Attribute
{
}
