using System;

/// <summary>
/// The hosts of the account pages that the login screen opens in the browser. They are settings:
/// the environment variables ACCOUNT_REGISTRATION_HOST and ACCOUNT_RECOVERY_HOST, this machine
/// when unset.
/// </summary>
internal static class HostnameDatabase
{
	public static readonly string REGISTRATION_HOSTNAME = Environment.GetEnvironmentVariable("ACCOUNT_REGISTRATION_HOST") ?? "localhost/register";

	public static readonly string RECOVERY_HOSTNAME = Environment.GetEnvironmentVariable("ACCOUNT_RECOVERY_HOST") ?? "localhost/recover";
}
