/// <summary>
/// Build settings. This is the free build: nothing here makes it the bought one.
/// </summary>
public static class XPSettings {

	public static bool isBoughtVersion = false;
}
