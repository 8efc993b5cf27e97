/*
 * Extends ChatService2 with a challenge-response step that runs before normal authentication, and
 * returns fixed connection settings to the base class. SendAuthRequest sends operation 160 instead
 * of authenticating. A successful 160 response carries a base64 token; ClientAuth answers it into
 * a 128-byte buffer, which is sent back as operation 161. Only a successful 161 response calls the
 * base SendAuthRequest. A session id that arrives by event is stored on User and appended to the
 * auth data.
 */
using ExitGames.Client.Photon;
using System;
using System.Collections.Generic;
using Robocraft.GUI;
using Authentication;
using log4net;
using Services.Web.Photon;
using EasyAntiCheat.Client.ClientAuth;

internal sealed class EacAuthPeer : ChatService2
{
	public EacAuthPeer() : base(ConnectionProtocol.Tcp)
	{
	}

	protected override string GetMasterServerAddress()
	{
		return "RoboDevLobby";
	}

	protected override string GetApplicationName()
	{
		return "RoboDevAuthentication";
	}

	protected override string GetLobbyName()
	{
		return "RoboDevChat";
	}

	protected override string GetApplicationVersion()
	{
		return "203.0.113.10:4530";
	}

	protected override int GetMaxQueueLength()
	{
		return 50;
	}

	protected override int GetTimeoutMilliseconds()
	{
		return 3000;
	}

	protected override int GetChannelCount()
	{
		return 3;
	}

	protected override float GetSendInterval()
	{
		return 1f;
	}

	protected override byte GetCompressionLevel()
	{
		return byte.MinValue;
	}

	/// <summary>
	/// The event code that OnEvent checks. EacAuthenticationResult gives the parameter key that
	/// holds the session id string.
	/// </summary>
	private byte EacAuthenticationFeedback()
	{
		return 2;
	}

	private byte EacAuthenticationResult()
	{
		return 3;
	}

	protected override byte GetPriority()
	{
		return 50;
	}

	protected override int GetDisconnectTimeoutMilliseconds()
	{
		return 10000;
	}

	public override void OnEvent(EventData photonEvent)
	{
		if (photonEvent.Code == EacAuthenticationFeedback())
		{
			User.Instance().SessionId = (string)photonEvent.Parameters[EacAuthenticationResult()];
		}
		else
		{
			base.OnEvent(photonEvent);
		}
	}

	public override void OnOperationResponse(OperationResponse operationResponse)
	{
		// This branch does not return, so after 161 is sent the response still passes through the
		// error checks and reaches base.OnOperationResponse.
		if (operationResponse.OperationCode == 160 && operationResponse.ReturnCode == 0)
		{
			// The whole 128-byte buffer filled by WriteChallengeResponse is base64-encoded into
			// parameter 64.
			byte[] array = new byte[128];
			string text = DictionaryParameterExtensions.GetParameter<string>(operationResponse.Parameters, WebServicesParameterCode.EacToken);
			byte[] challenge = Convert.FromBase64String(text);
			ClientAuth clientAuth = new ClientAuth();
			clientAuth.WriteChallengeResponse(challenge, array);
			OperationRequest operationRequest = new OperationRequest();
			operationRequest.OperationCode = 161;
			operationRequest.Parameters = new Dictionary<byte, object>
			{
				{
					64,
					Convert.ToBase64String(array)
				}
			};
			if (!SendRequest(operationRequest, false))
			{
				throw new Exception("Error sending RequestChallenge Operation " + GetLobbyName());
			}
		}
		if (operationResponse.OperationCode == 161 && operationResponse.ReturnCode == 0)
		{
			base.SendAuthRequest();
		}
		// Return codes 10, 12 and 11 end handling here through HandleError and never reach the
		// base class.
		if (operationResponse.ReturnCode == 10)
		{
			HandleError(new Exception("Whoops"));
			return;
		}
		if (operationResponse.ReturnCode == 12)
		{
			HandleError(new EACException(operationResponse.DebugMessage));
			return;
		}
		if (operationResponse.ReturnCode == 11)
		{
			HandleError(new UserSuspendedException(StringTableBase<StringTable>.Instance.GetString("#SL_SUSPENDED_ACCOUNT")));
			return;
		}
		base.OnOperationResponse(operationResponse);
	}

	/// <summary>
	/// Appends whatever session id User holds when the base class builds the auth data, such as one
	/// set earlier by OnEvent.
	/// </summary>
	protected override string BuildAuthData()
	{
		return base.BuildAuthData() + " SessionId: " + User.Instance().SessionId;
	}

	/// <summary>
	/// Sending 160 replaces the base authentication request, which is sent later from
	/// OnOperationResponse. A failed send throws.
	/// </summary>
	protected override void SendAuthRequest()
	{
		OperationRequest operationRequest = new OperationRequest();
		operationRequest.OperationCode = 160;
		if (!SendRequest(operationRequest, false))
		{
			throw new Exception("Error sending RequestChallenge Operation " + GetLobbyName());
		}
	}

	protected override void HandleDisconnect()
	{
		Utility.Console.Log("TIMEOUT : ");
		base.HandleDisconnect();
	}
}
