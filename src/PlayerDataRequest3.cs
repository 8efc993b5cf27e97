/*
 * Builds a kick request, operation 150, whose only parameter, under key 183, is the text of the
 * injected TextHolder. The result is read back as the KickResult stored under key 168 of the
 * response. This class supplies only the operation code, the request body and the parsing, and it
 * passes two looked-up strings and a zero to its base constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using Mothership;
using SocialServiceLayer;
using SocialServiceLayer.Photon;
using Svelto.Command;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class PlayerDataRequest3 : ServiceRequestBase9<KickResult>, KickRequest, IServiceRequest<TextHolder>, IAnswerOnComplete<KickResult>, IServiceRequest
{
	private TextHolder textHolder;

	public PlayerDataRequest3()
		: base(StringLookup.Lookup(1458716397), StringLookup.Lookup(1458808338), 0)
	{
	}

	[SpecialName]
	protected override byte GetOperationCode()
	{
		return 150;
	}

	public void Inject(TextHolder holder)
	{
		textHolder = holder;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		OperationRequest operationRequest = new OperationRequest();
		operationRequest.OperationCode = GetOperationCode();
		Dictionary<byte, object> dictionary = (operationRequest.Parameters = new Dictionary<byte, object>());
		// The kick request carries only the text from the injected holder. Inject must run before
		// the request is built.
		dictionary[183] = textHolder.text;
		return operationRequest;
	}

	protected override KickResult ParseResponse(OperationResponse response)
	{
		// The value under key 168 is cast straight to KickResult, with no check that the key is
		// present.
		KickResult result = (KickResult)response[168];
		return result;
	}
}
