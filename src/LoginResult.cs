/// <summary>
/// The server's answer to a session login.
/// </summary>
public enum LoginResult
{
	Success
}
