using System;
using System.Collections;
using System.Collections.Generic;

internal class AutoRegenHealthSettingsRequest : CompletableOperation<AutoRegenHealthSettingsData>, HealthSettingsRequest
{
	public AutoRegenHealthSettingsRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458807093), 3) { }

	protected override byte GetOperationCode()
	{
		return 35;
	}

	/// <summary>
	/// Once settings are cached, later executions answer from the cache and finish without a server
	/// call.
	/// </summary>
	public override void Execute()
	{
		if (this.HasCachedSettings())
		{
			if (this.GetAnswer() != null && this.GetAnswer().succeed != null)
			{
				this.GetAnswer().succeed(this.GetCachedSettings());
			}

			this.Finish();
		}
		else
		{
			base.Execute();
		}
	}

	protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
	{
		var result = new ExitGames.Client.Photon.OperationRequest();
		result.Parameters = new System.Collections.Generic.Dictionary<byte, object> { { 191, false } };

		result.OperationCode = GetOperationCode();

		return result;
	}

	protected override AutoRegenHealthSettingsData ParseResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		// A successful response also fills the shared cache used by every later request.
		var settings = new AutoRegenHealthSettingsData((byte[]) response.Parameters[37]);
		GlobalState.AutoRegenSettings = settings;

		return settings;
	}

	bool HasCachedSettings()
	{
		return GlobalState.AutoRegenSettings != null;
	}

	AutoRegenHealthSettingsData GetCachedSettings()
	{
		// Returns a new object built from the cached one rather than the cached instance itself.
		return new AutoRegenHealthSettingsData(GlobalState.AutoRegenSettings);
	}

	public void ClearCache()
	{
		GlobalState.AutoRegenSettings = null;
	}
}
