/*
 * These tests check CpuNode against a shared DictionaryStore and NSubstitute doubles. They cover
 * four behaviours: the display name is kept in the store under the node's path, child-added and
 * child-removed events fire once per real change and stop after unsubscribing, changed handlers
 * fire only while they are registered, and Accept dispatches to a visitor.
 */
using NSubstitute;

public class NamedElementTests
{
    /// <summary>
    /// The example's CPU node, with its child set opened to the test.
    /// </summary>
    class ParentNode(string baseName, string index, PropertyStore store) : CpuNode(baseName, index, store)
    {
        /// <summary>
        /// These wrappers expose AddChild and RemoveChild so the child-event test can drive the
        /// child set directly.
        /// </summary>
        public void Add(IChildElement child) => AddChild(child);

        public void Remove(IChildElement child) => RemoveChild(child);
    }

    [Fact]
    public void Display_name_is_kept_in_the_store_under_the_node_path()
    {
        var store = new DictionaryStore();
        var node = new CpuNode("Processor", "0", store);
        Assert.Equal("Processor", node.DisplayName());

        node.ChangeDisplayName("Main CPU");

        Assert.Equal("Main CPU", node.DisplayName());
        // The store must hold exactly one entry, keyed under the node's type and index, so
        // "/cpu/0/" belongs to this node alone.
        Assert.StartsWith("/cpu/0/", Assert.Single(store).Key);
        // A second node built on the same store and path reads the saved name, while index "1" is
        // a different path and keeps the default.
        Assert.Equal("Main CPU", new CpuNode("Processor", "0", store).DisplayName());
        Assert.Equal("Processor", new CpuNode("Processor", "1", store).DisplayName());

        // An empty name makes DisplayName fall back to "Processor". A node at the same path built
        // with base name "Other" also gets "Processor", not its own base name.
        node.ChangeDisplayName("");
        Assert.Equal("Processor", node.DisplayName());
        Assert.Equal("Processor", new CpuNode("Other", "0", store).DisplayName());
    }

    [Fact]
    public void Child_events_fire_once_per_change()
    {
        var node = new ParentNode("Processor", "0", new DictionaryStore());
        var child = Substitute.For<IChildElement>();
        var added = new List<IChildElement>();
        var removed = new List<IChildElement>();
        node.SubscribeChildAdded(added.Add);
        node.SubscribeChildRemoved(removed.Add);

        node.Add(child);
        // A duplicate add leaves one child and raises no second event; the duplicate remove on 49
        // behaves the same way.
        node.Add(child);
        Assert.Equal([child], node.ToChildArray());
        node.Remove(child);
        node.Remove(child);
        Assert.Equal([child], added);
        Assert.Equal([child], removed);

        // A new `added.Add` delegate compares equal to the subscribed one because target and
        // method match, so unsubscribing works.
        node.UnsubscribeChildAdded(added.Add);
        node.UnsubscribeChildRemoved(removed.Add);
        node.Add(child);
        node.Remove(child);
        // After the unsubscribe calls on 53–54, the add and remove on 55–56 record nothing, so
        // each list still holds one entry.
        Assert.Single(added);
        Assert.Single(removed);
    }

    [Fact]
    public void Changed_handlers_are_added_removed_and_fired()
    {
        var node = new CpuNode("Processor", "0", new DictionaryStore());
        var changed = new List<INode>();
        ChangedHandler handler = changed.Add;

        node.AddChangedHandler(handler);
        node.NotifyChanged();
        node.RemoveChangedHandler(handler);
        node.NotifyChanged();

        // Only the first NotifyChanged is recorded, and it passes the node itself to the handler.
        Assert.Equal([node], changed);
    }

    [Fact]
    public void Accept_visits_the_node_and_refuses_null()
    {
        var node = new CpuNode("Processor", "0", new DictionaryStore());
        var visitor = Substitute.For<INodeVisitor>();

        node.Accept(visitor);

        // The cast picks the `Visit(INode)` overload, so the test checks that exact call.
        visitor.Received(1).Visit((INode)node);
        Assert.Throws<ArgumentNullException>(() => node.Accept(null!));
    }
}
