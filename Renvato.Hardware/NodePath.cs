using System.Linq;

/// <summary>
/// A node's place in the tree, written as "/a/b/c". A null parent makes a root.
/// </summary>
public sealed class NodePath
{
    private readonly string text;

    public NodePath(NodePath? parent, params string[] parts)
    {
        text = parent + string.Concat(parts.Select(part => "/" + part));
    }

    public override string ToString()
    {
        return text;
    }
}
