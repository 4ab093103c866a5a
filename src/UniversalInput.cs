/// <summary>
/// Key flags set by the touch buttons on a device; inGameGui reads them and clears each one when
/// it acts on it.
/// </summary>
public static class UniversalInput
{
	public static bool SkipKey;
	public static bool PrevKey;
	public static bool PauseKey;
}
