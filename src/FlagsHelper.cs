/// <summary>
/// Bit tests and edits on flag enums by unboxing them to int, so T must be an enum backed by int.
/// </summary>
public static class FlagsHelper
{
  	public static bool HasFlag<T>(T flags, T flag) where T : struct
    {
        int flags_ = (int)(object)flags;
        int flag_ = (int)(object)flag;
        // True when any bit is shared: flags 0b101 with flag 0b011 gives 0b001, so true.
        return (flags_ & flag_) != 0;
    }

    public static void AddFlag<T>(ref T flags, T flag) where T : struct
    {
        int flags_ = (int)(object)flags;
        int flag_ = (int)(object)flag;
        flags = (T)(object)(flags_ | flag_);
    }

    public static void RemoveFlag<T>(ref T flags, T flag) where T : struct
    {
        int flags_ = (int)(object)flags;
        int flag_ = (int)(object)flag;
        flags = (T)(object)(flags_ & (~flag_));
    }
}
