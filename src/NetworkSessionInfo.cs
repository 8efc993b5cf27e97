/*
 * Holds the connection details of a network session: host, port, title, timestamp, network
 * configuration and slot options. Subclasses fill them from server data through ApplyServerData.
 * Reset clears them, and GetChecksum hashes the host, port and title into an MD5 string.
 */
using System;
internal abstract class NetworkSessionInfo
{
	/// <summary>
	/// The checksum is built through GetPort, so it throws whenever the port is still 0.
	/// </summary>
	public string GetChecksum()
	{
		return StringUtil.CalculateMD5Hash(string.Format(StringLookup.Lookup(1458743021),this.GetHost(),this.GetPort(),this.GetTitle()));
	}
	public string GetTitle()
	{
		return this.title;
	}
	protected void SetTitle(string value)
	{
		this.title=value;
	}
	public string GetHost()
	{
		return this.host;
	}
	protected void SetHost(string value)
	{
		this.host=value;
	}
	/// <summary>
	/// Zero marks the port as not yet set, so this throws until ApplyServerData stores a nonzero
	/// port, and again after every Reset.
	/// </summary>
	public int GetPort()
	{
		if(this.port==0)
		{
			throw new Exception(StringLookup.Lookup(1458743007));
		}
		return this.port;
	}
	public DateTime GetTimestamp()
	{
		return this.timestamp;
	}
	protected void SetTimestamp(DateTime value)
	{
		this.timestamp=value;
	}
	public NetworkConfig GetNetwork()
	{
		return this.network;
	}
	protected void SetNetwork(NetworkConfig value)
	{
		this.network=value;
	}
	public SessionSlotInfo GetOptions()
	{
		return this.options;
	}
	protected void SetOptions(SessionSlotInfo value)
	{
		this.options=value;
	}
	/// <summary>
	/// Writes the port field directly because no port setter exists. The timestamp becomes the
	/// current UTC time rather than a default value.
	/// </summary>
	public void Reset()
	{
		this.SetTitle(string.Empty);
		this.SetHost(string.Empty);
		this.port=0;
		this.SetTimestamp(DateTime.UtcNow);
		this.SetNetwork(null);
		this.SetOptions(null);
	}
	/// <summary>
	/// Virtual so subclasses can extend the copy. A null argument throws before any field changes,
	/// and the port is logged before the fields are copied.
	/// </summary>
	protected virtual void ApplyServerData(SessionInfo data)
	{
		if(data==null)
		{
			throw new Exception(StringLookup.Lookup(1458742847));
		}
		Utility.Console.Log(StringLookup.Lookup(1458742814)+data.port);
		this.SetHost(data.host);
		this.port=data.port;
		this.SetTitle(data.title);
		this.SetTimestamp(data.timestamp);
		this.SetNetwork(data.network);
		this.SetOptions(data.options);
	}
	private string title;
	private string host;
	private DateTime timestamp;
	private NetworkConfig network;
	private SessionSlotInfo options;
	private int port;
}
