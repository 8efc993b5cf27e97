/*
 * Relays anti-cheat network messages between the EasyAntiCheat Hydra runtime and the game's
 * command layer. StartPolling launches a loop that pops incoming messages and hands each one to a
 * SendEACMessageCommand. Outgoing payloads are pushed straight to the runtime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.Command;
using Svelto.IoC;
using Svelto.Tasks.Enumerators;
using Svelto.Utilities;
using EasyAntiCheat.Client;
using Hydra = EasyAntiCheat.Client.Hydra;

internal sealed class NetworkMessagePump
{
	[Inject]
	public ICommandFactory CommandFactory
	{
		private get
		{
			return this.commandFactory;
		}
		set
		{
			this.commandFactory = value;
		}
	}

	public void StartPolling()
	{
		// A single 0.01-second wait enumerator is created here and reused by every idle iteration
		// of the loop.
		this.pollDelay = new WaitForSecondsEnumerator(0.01f);
		TaskRunner.Instance.Run(new Func<IEnumerator>(this.PollMessages));
	}

	private IEnumerator PollMessages()
	{
		while (true)
		{
			byte[] message;
			int messageLength;
			// After a message is delivered, the loop yields just one frame so a backlog drains
			// quickly. When the queue is empty, it waits 0.01 seconds before polling again.
			if (Hydra.Runtime.PopNetworkMessage(out message, out messageLength))
			{
				this.OnMessageReceived(message, messageLength);
				yield return null;
			}
			else
			{
				yield return this.pollDelay;
			}
		}
	}

	public void SendNetworkMessage(SerializedPayload payload)
	{
		Utility.Console.Log(FastConcatUtility.FastConcat<int>(StringLookup.Lookup(1458817337), payload.GetPayload().Length));
		Hydra.Runtime.PushNetworkMessage(payload.GetPayload(), payload.GetPayload().Length);
	}

	/// <summary>
	/// Wraps the raw bytes and length in a SerializedPayload, injects it into a freshly built
	/// command and executes it immediately.
	/// </summary>
	private void OnMessageReceived(byte[] message, int messageLength)
	{
		SendEACMessageCommand command = this.CommandFactory.Build<SendEACMessageCommand>();
		command.Inject(new SerializedPayload(message, messageLength));
		command.Execute();
		Utility.Console.Log(FastConcatUtility.FastConcat<int>(StringLookup.Lookup(1458817280), messageLength));
	}

	private ICommandFactory commandFactory;

	private WaitForSecondsEnumerator pollDelay;
}
