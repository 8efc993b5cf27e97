using System;
using System.Collections.Generic;
using Svelto.Factories;
using Svelto.ServiceLayer;
using UnityEngine;
using Console = Utility.Console;

/// <summary>
/// Shows error dialogs on the one generic error dialogue of the current world, one at a time: a
/// dialog raised while another is open waits until that one is closed. The dialogue is either
/// registered by the scene that holds it or built on first use with the factory that the
/// composition root hands over.
/// </summary>
internal static class ErrorReporter
{
	private static IGameObjectFactory gameObjectFactory;

	private static GenericErrorDialogue dialogue;

	private static bool builtByFactory;

	private static readonly Queue<DialogOptions> pending = new Queue<DialogOptions>();

	private static bool showing;

	public static void pde(IGameObjectFactory factory)
	{
		gameObjectFactory = factory;
	}

	/// <summary>
	/// Called when the context goes away: queued dialogs are dropped with the dialogue and the
	/// factory of that world.
	/// </summary>
	public static void pdk()
	{
		pending.Clear();
		showing = false;
		if (builtByFactory && dialogue != null)
		{
			UnityEngine.Object.Destroy(dialogue.gameObject);
		}
		dialogue = null;
		builtByFactory = false;
		gameObjectFactory = null;
	}

	public static void RegisterDialog(GameObject dialog)
	{
		dialogue = dialog.GetComponent<GenericErrorDialogue>();
		builtByFactory = false;
	}

	/// <summary>
	/// The dialog of a failed service: its main button runs the optional retry first and then the
	/// behaviour's own main action; the second button runs the behaviour's alternative.
	/// </summary>
	public static void pdf(ServiceBehaviour behaviour, Action onRetry)
	{
		Action main = behaviour.MainBehaviour;
		pdg(new DialogOptions(behaviour.errorTitle, behaviour.errorBody, behaviour.mainText, behaviour.alternativeText, delegate
		{
			if (onRetry != null)
			{
				onRetry();
			}
			if (main != null)
			{
				main();
			}
		}, behaviour.Alternative), null, true);
	}

	public static void pdf(ServiceBehaviour behaviour)
	{
		pdf(behaviour, null);
	}

	/// <summary>
	/// Queues the dialog. The detail text, when given, goes only to the log, and nothing is logged
	/// unless logError is set.
	/// </summary>
	public static void pdg(DialogOptions options, string detail, bool logError)
	{
		if (logError)
		{
			Console.LogError(options.GetTitle() + ": " + options.GetMessage() + (detail != null ? " (" + detail + ")" : string.Empty));
		}
		pending.Enqueue(options);
		if (!showing)
		{
			ShowNext();
		}
	}

	public static void Log(ServiceBehaviour behaviour)
	{
		Console.LogError(behaviour.errorTitle + ": " + behaviour.errorBody);
	}

	private static void ShowNext()
	{
		if (pending.Count == 0)
		{
			showing = false;
			return;
		}
		if (dialogue == null && gameObjectFactory != null)
		{
			dialogue = gameObjectFactory.Build(StringLookup.Lookup(1458748568)).GetComponent<GenericErrorDialogue>();
			builtByFactory = true;
		}
		DialogOptions options = pending.Dequeue();
		if (dialogue == null)
		{
			Console.LogError(options.GetTitle() + ": " + options.GetMessage());
			ShowNext();
			return;
		}
		showing = true;
		Action onConfirm = options.GetOnConfirm();
		Action onCancel = options.GetOnCancel();
		dialogue.Open(new DialogOptions(options.GetTitle(), options.GetMessage(), options.GetButtonText(), options.GetDetail(), delegate
		{
			Close(onConfirm);
		}, delegate
		{
			Close(onCancel);
		}));
	}

	/// <summary>
	/// The button's own action runs after the dialogue is closed, so it may raise the next dialog.
	/// </summary>
	private static void Close(Action then)
	{
		dialogue.Close();
		if (then != null)
		{
			then();
		}
		ShowNext();
	}
}
