/*
 * Abstract base for named tree nodes: it keeps a set of child elements, a display name persisted
 * in the property store under a key derived from the node's path, and three handler lists. Child
 * add/remove events fire only when the set actually changes. Handlers are attached and detached
 * with lock-free compare-and-swap loops, so subscribing from several threads never loses a
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

public abstract class NamedElement : INode, IEditable
{
    /// <summary>
    /// A set, so adding the same child twice is ignored and raises no event; enumeration order is
    /// not guaranteed.
    /// </summary>
    protected readonly HashSet<IChildElement> children = new HashSet<IChildElement>();

    protected readonly string baseName;

    protected readonly PropertyStore store;

    private string displayName;

    private readonly NodePath path;

    private ChangedHandler? changedHandlers;
    private ChildEventHandler? childAdded;
    private ChildEventHandler? childRemoved;

    protected NamedElement(string baseName, NodePath path, PropertyStore store)
    {
        this.store = store;
        this.baseName = baseName;
        // Must be assigned before the next line, which calls Path() to build the storage key.
        this.path = path;
        // ChangeDisplayName writes to this same key, so a saved rename is read back here when the
        // element is rebuilt.
        displayName = store.GetValue(new NodePath(Path(), new string[] { Messages.Get(-2141777510) }).ToString(), baseName);
    }

    public abstract NodeKind Kind();

    public abstract void Refresh();

    public NodePath Path()
    {
        return path;
    }

    public string DisplayName()
    {
        return displayName;
    }

    public void ChangeDisplayName(string name)
    {
        // A null or empty name resets to baseName, and that reset value is also written to the
        // store.
        displayName = !string.IsNullOrEmpty(name) ? name : baseName;
        store.SetValue(new NodePath(Path(), new string[] { Messages.Get(-2141777510) }).ToString(), displayName);
    }

    public virtual INode? GetParent()
    {
        return null;
    }

    public virtual IChildElement[] ToChildArray()
    {
        // Returns a copy, so callers can add or remove children while iterating it.
        return children.ToArray();
    }

    public INode[] GetAncestors()
    {
        // Always empty, even in subclasses whose GetParent returns a node.
        return new INode[0];
    }

    public virtual string? GetFragment()
    {
        return null;
    }

    public void Accept(INodeVisitor visitor)
    {
        if (visitor == null)
        {
            throw new ArgumentNullException(Messages.Get(-2141777535));
        }
        // Visits only this node; visitors wanting the subtree must call AcceptChildren.
        visitor.Visit(this);
    }

    public virtual void AcceptChildren(INodeVisitor visitor)
    {
        foreach (IChildElement child in children)
        {
            child.Accept(visitor);
        }
    }

    protected virtual void AddChild(IChildElement child)
    {
        // HashSet.Add returns false for a duplicate, which suppresses the event.
        if (children.Add(child))
        {
            childAdded?.Invoke(child);
        }
    }

    protected virtual void RemoveChild(IChildElement child)
    {
        if (children.Remove(child))
        {
            childRemoved?.Invoke(child);
        }
    }

    public void AddChangedHandler(ChangedHandler? handler)
    {
        // Read, combine, then swap only if the field still holds the value read; if another thread
        // changed it meanwhile, retry with the newer list. Delegates are immutable, so each
        // attempt builds a new list.
        ChangedHandler? current = changedHandlers;
        ChangedHandler? original;
        do
        {
            original = current;
            ChangedHandler? combined = (ChangedHandler?)Delegate.Combine(original, handler);
            current = Interlocked.CompareExchange(ref changedHandlers, combined, original);
        }
        while ((object?)current != original);
    }

    public void RemoveChangedHandler(ChangedHandler? handler)
    {
        ChangedHandler? current = changedHandlers;
        ChangedHandler? original;
        do
        {
            original = current;
            // Removing a handler that is not subscribed, or null, leaves the list as it was.
            ChangedHandler? remaining = (ChangedHandler?)Delegate.Remove(original, handler);
            current = Interlocked.CompareExchange(ref changedHandlers, remaining, original);
        }
        while ((object?)current != original);
    }

    public virtual void NotifyChanged()
    {
        // The field is read once, so a concurrent removal cannot turn it null between the check
        // and the call.
        changedHandlers?.Invoke(this);
    }

    public void SubscribeChildAdded(ChildEventHandler? handler)
    {
        ChildEventHandler? current = childAdded;
        ChildEventHandler? original;
        do
        {
            original = current;
            ChildEventHandler? combined = (ChildEventHandler?)Delegate.Combine(original, handler);
            current = Interlocked.CompareExchange(ref childAdded, combined, original);
        }
        while ((object?)current != original);
    }

    public void UnsubscribeChildAdded(ChildEventHandler? handler)
    {
        ChildEventHandler? current = childAdded;
        ChildEventHandler? original;
        do
        {
            original = current;
            ChildEventHandler? remaining = (ChildEventHandler?)Delegate.Remove(original, handler);
            current = Interlocked.CompareExchange(ref childAdded, remaining, original);
        }
        while ((object?)current != original);
    }

    public void SubscribeChildRemoved(ChildEventHandler? handler)
    {
        ChildEventHandler? current = childRemoved;
        ChildEventHandler? original;
        do
        {
            original = current;
            ChildEventHandler? combined = (ChildEventHandler?)Delegate.Combine(original, handler);
            current = Interlocked.CompareExchange(ref childRemoved, combined, original);
        }
        while ((object?)current != original);
    }

    /// <summary>
    /// Same retry pattern as the other handler lists, applied to the removal event.
    /// </summary>
    public void UnsubscribeChildRemoved(ChildEventHandler? handler)
    {
        ChildEventHandler? current = childRemoved;
        ChildEventHandler? original;
        do
        {
            original = current;
            ChildEventHandler? remaining = (ChildEventHandler?)Delegate.Remove(original, handler);
            current = Interlocked.CompareExchange(ref childRemoved, remaining, original);
        }
        while ((object?)current != original);
    }
}
