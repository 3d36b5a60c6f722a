/// <summary>
/// Extension methods that test, set and clear enum bits. Each one unboxes the value to int and
/// back, so it fits int-backed enums.
/// </summary>
public static class FlagsHelper

{

	public static bool HasFlag<T>(this T flags, T flag) where T : struct

	{

		int flagValue = (int)(object)flags;

		int flagToCheck = (int)(object)flag;



		// True when any bit is shared. For example, Fade|Scale tested against Scale gives true,
		// and a zero flag always gives false.
		return (flagValue & flagToCheck) != 0;

	}



	/// <summary>
	/// Through ref this, AddFlag and RemoveFlag change the caller's variable in place.
	/// </summary>
	public static void AddFlag<T>(ref this T flags, T flag) where T : struct

	{

		int flagValue = (int)(object)flags;

		int flagToAdd = (int)(object)flag;



		flags = (T)(object)(flagValue | flagToAdd);

	}



	public static void RemoveFlag<T>(ref this T flags, T flag) where T : struct

	{

		int flagValue = (int) (object) flags;

		int flagToRemove = (int) (object) flag;



		flags = (T)(object)(flagValue & ~flagToRemove);

	}

}
