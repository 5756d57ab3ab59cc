using System;

internal static class SizeLimits
{
    private static readonly int limit;

    /// <summary>
    /// The limit is clamped to at least 1, so GetLimit never returns zero or a negative value.
    /// </summary>
    static SizeLimits()
    {
        limit = NativeMemory.GetActiveProcessorGroupCount();
        if (GetLimit() < 1)
        {
            limit = 1;
        }
    }

    public static int GetLimit()
    {
        return limit;
    }

    /// <summary>
    /// A value is acceptable only if setting it returns a previous value other than None, and
    /// setting that previous value back does not throw. Any exception gives false.
    /// </summary>
    public static bool IsAcceptable(LimitValue value)
    {
        try
        {
            LimitValue previous = Set(value);
            if (previous == LimitValue.None)
            {
                return false;
            }
            Set(previous);
            return true;
        }
        catch
        {
            return false;
        }
    }

    public static LimitValue Set(LimitValue value)
    {
        if (value == LimitValue.None)
        {
            return LimitValue.None;
        }
        UIntPtr mask;
        try
        {
            // A value that does not fit UIntPtr throws OverflowException, which is rethrown as
            // ArgumentOutOfRangeException.
            mask = (UIntPtr)value.Mask();
        }
        catch (OverflowException)
        {
            throw new ArgumentOutOfRangeException(Messages.Get(-2141770108));
        }
        NativeMemory.ProbeRequest request = new NativeMemory.ProbeRequest { Group = value.Group(), Mask = mask };
        IntPtr handle = NativeMemory.GetCurrentThread();
        try
        {
            NativeMemory.ProbeRequest response;
            return (NativeMemory.SetThreadGroupAffinity(handle, ref request, out response) ? new LimitValue(response.Group, (ulong)response.Mask) : LimitValue.None);
        }
        catch (EntryPointNotFoundException)
        {
            // Without the entry point, only values whose Group() is not positive can be handled.
            // The result then carries 0 in that place.
            if (value.Group() > 0)
            {
                throw new ArgumentOutOfRangeException(Messages.Get(-2141770101));
            }
            ulong fallback = (ulong)NativeMemory.SetThreadAffinityMask(handle, mask);
            return new LimitValue(0L, fallback);
        }
    }
}
