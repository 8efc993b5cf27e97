/// <summary>
/// Enums tagging analytics with launch mode, login type and premium subscription kind.
/// </summary>
public enum AnalyticsLaunchMode
{
	Editor = 0,
	Launcher = 1,
	Steam = 2,
}

public enum AnalyticsLoginType
{
	Username = 0,
	Steam = 1,
}

public enum AnalyticsPremiumSubscriptionType
{
	None = 0,
	Days = 1,
	Life = 2,
}
