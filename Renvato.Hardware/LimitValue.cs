/// <summary>
/// A processor group and an affinity mask within it. None, with no processor in its mask, is
/// no value.
/// </summary>
public readonly struct LimitValue
{
    public static readonly LimitValue None = default;

    private readonly ushort group;

    private readonly ulong mask;

    public LimitValue(long group, ulong mask)
    {
        this.group = (ushort)group;
        this.mask = mask;
    }

    public ushort Group()
    {
        return group;
    }

    public ulong Mask()
    {
        return mask;
    }

    public static bool operator ==(LimitValue left, LimitValue right)
    {
        return left.group == right.group && left.mask == right.mask;
    }

    public static bool operator !=(LimitValue left, LimitValue right)
    {
        return !(left == right);
    }

    public override bool Equals(object? obj)
    {
        return obj is LimitValue other && this == other;
    }

    public override int GetHashCode()
    {
        return group ^ mask.GetHashCode();
    }
}
