/// <summary>
/// Holds a fixed version string and a constant build number returned by a property getter.
/// </summary>
public static class AppVersion
{
    public static readonly string Version = "0.0.3";

	public static int BuildNumber
	{
		get
		{
            return 231;
		}
	}
}
