using System;

internal static class SizeLimits
{
    private static readonly int limit;

    /// <summary>
    /// The limit is clamped to at least 1, so GetLimit never returns zero or a negative value.
    /// </summary>
    static SizeLimits()
    {
        limit = NativeMemory.nu();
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
    /// A value is acceptable only if it normalizes to something other than lk, and that result
    /// normalizes again without throwing. Any exception gives false.
    /// </summary>
    public static bool IsAcceptable(LimitValue value)
    {
        try
        {
            LimitValue normalized = Normalize(value);
            if (normalized == LimitValue.lk)
            {
                return false;
            }
            Normalize(normalized);
            return true;
        }
        catch
        {
            return false;
        }
    }

    public static LimitValue Normalize(LimitValue value)
    {
        if (value == LimitValue.lk)
        {
            return LimitValue.lk;
        }
        UIntPtr size;
        try
        {
            // A value that does not fit UIntPtr throws OverflowException, which is rethrown as
            // ArgumentOutOfRangeException.
            size = (UIntPtr)value.lo();
        }
        catch (OverflowException)
        {
            throw new ArgumentOutOfRangeException(Messages.aci(-2141770108));
        }
        NativeMemory.ProbeRequest request = new NativeMemory.ProbeRequest { ss = value.ln(), sr = size };
        IntPtr handle = NativeMemory.nt();
        try
        {
            NativeMemory.ProbeRequest response;
            return (NativeMemory.nt(handle, ref request, out response) ? new LimitValue(response.ss, (ulong)response.sr) : LimitValue.lk);
        }
        catch (EntryPointNotFoundException)
        {
            // Without the entry point, only values whose ln() is not positive can be handled. The
            // result then carries 0 in that place.
            if (value.ln() > 0)
            {
                throw new ArgumentOutOfRangeException(Messages.aci(-2141770101));
            }
            ulong fallback = (ulong)(UIntPtr)NativeMemory.nt(handle, size);
            return new LimitValue(0L, fallback);
        }
    }
}
