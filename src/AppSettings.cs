/// <summary>
/// Build information shown in the support mail.
/// </summary>
public static class AppSettings
{
    public const string version = "1.0.0";
    public const int buildNumber = 1;
}
