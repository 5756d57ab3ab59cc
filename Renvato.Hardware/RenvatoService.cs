/*
 * Defines the contracts for a hardware monitoring tree. A machine exposes nodes, each node exposes
 * child elements that carry readings and parameters, and parameters can be edited. Each tree type
 * implements IEditable, so a single INodeVisitor can walk every level. Node and child additions
 * and removals are reported through subscribe and unsubscribe pairs that take the delegates
 * declared here.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A node knows its parent and its ancestors, so it can be located in the tree from any point
/// without a separate index.
/// </summary>
public interface INode : IEditable
{
	NodeKind Kind();

	void ChangeDisplayName(string name);

	NodePath Path();

	string DisplayName();

	INode GetParent();

	IChildElement[] ToChildArray();

	INode[] GetAncestors();

	string GetFragment();

	void Refresh();

	void SubscribeChildAdded(ChildEventHandler handler);

	void UnsubscribeChildAdded(ChildEventHandler handler);

	void SubscribeChildRemoved(ChildEventHandler handler);

	void UnsubscribeChildRemoved(ChildEventHandler handler);
}
public interface IEditable
{
	/// <summary>
	/// Accept hands the visitor this object, and AcceptChildren passes the visitor on to the next
	/// level of the tree.
	/// </summary>
	void Accept(INodeVisitor visitor);

	void AcceptChildren(INodeVisitor visitor);
}
internal interface INodeGroup
{
	IEnumerable<INode> Nodes();

	string GetReport();

	void Close();
}
public enum CpuVendor
{
	Unknown,
	Intel,
	AMD
}
public delegate void ChangedHandler(INode node);
/// <summary>
/// Names and values are both strings, and GetValue takes a caller-supplied fallback value.
/// </summary>
public interface PropertyStore
{
	bool Contains(string name);

	void SetValue(string name, string value);

	string GetValue(string name, string defaultValue);

	void Remove(string name);
}
public interface IMachine : IEditable
{
	bool CpuEnabled();

	bool GpuEnabled();

	bool MemoryEnabled();

	INode[] Nodes();

	bool StorageEnabled();

	bool MotherboardEnabled();

	bool ControllerEnabled();

	bool NetworkEnabled();

	string GetReport();

	void SubscribeNodeAdded(ChangedHandler handler);

	void UnsubscribeNodeAdded(ChangedHandler handler);

	void SubscribeNodeRemoved(ChangedHandler handler);

	void UnsubscribeNodeRemoved(ChangedHandler handler);
}
public interface IParameter : IEditable
{
	float Value();

	string Name();

	NodePath Identifier();

	bool IsDefault();

	void ChangeIsDefault(bool isDefault);

	string Description();

	IChildElement Owner();

	float DefaultValue();

	void ChangeValue(float value);
}
/// <summary>
/// The software value is bounded by MinSoftwareValue and MaxSoftwareValue, and SetDefault is a
/// separate call from SetSoftware.
/// </summary>
public interface IControl
{
	ControlMode Mode();

	NodePath Identifier();

	float SoftwareValue();

	float MinSoftwareValue();

	float MaxSoftwareValue();

	void SetDefault();

	void SetSoftware(float value);
}
public interface IChildElement : IEditable
{
	IControl Control();

	INode Owner();

	NodePath Identifier();

	int Index();

	bool IsDefaultHidden();

	/// <summary>
	/// Value, Min and Max are nullable, so an element can exist before it has any reading.
	/// </summary>
	float? Value();

	float? Min();

	string Name();

	void ChangeName(string name);

	IReadOnlyList<IParameter> Parameters();

	SensorKind SensorType();

	float? Max();

	IEnumerable<SensorValue> Values();

	TimeSpan ValuesTimeWindow();

	void ChangeValuesTimeWindow(TimeSpan window);

	void ResetMin();

	void ResetMax();
}
/// <summary>
/// There is one Visit overload for each level of the tree, so a visitor can handle machines, nodes,
/// child elements and parameters separately.
/// </summary>
public interface INodeVisitor
{
	void Visit(IMachine machine);

	void Visit(INode node);

	void Visit(IChildElement element);

	void Visit(IParameter parameter);
}
public delegate void ChildEventHandler(IChildElement element);
public enum SensorKind
{
	Voltage,
	Clock,
	Temperature,
	Load,
	Frequency,
	Fan,
	Flow,
	Control,
	Level,
	Factor,
	Power,
	Data,
	SmallData,
	Throughput
}
