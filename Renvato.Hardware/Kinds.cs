using System;

public enum NodeKind
{
    Cpu,
    Gpu,
    Memory,
    Storage,
    Motherboard,
    Controller,
    Network
}

public enum ControlMode
{
    Default,
    Software
}

/// <summary>
/// One reading of a sensor and when it was taken.
/// </summary>
public readonly struct SensorValue
{
    public SensorValue(float value, DateTime time)
    {
        Value = value;
        Time = time;
    }

    public float Value { get; }

    public DateTime Time { get; }
}
