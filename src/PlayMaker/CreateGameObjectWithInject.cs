using System;
using HutongGames.PlayMaker;

namespace PlayMaker
{
	/// <summary>
	/// Playmaker node that constructs a game object and handles depenency injection.
	/// </summary>
	public class CreateGameObjectWithInject : PlayMakerCustomNodeBase
	{
		[Tooltip ("prefab name of game object to create")]
		[UIHint (UIHint.FsmString)]
		public FsmString gameObjectName;
		[UIHint (UIHint.Variable)]
		[Tooltip ("The newly constructed game object (output)")]
		public FsmGameObject outputGameObject;
		[Tooltip ("Copy spawn information from this game object")]
		[UIHint (UIHint.Variable)]
		public FsmGameObject spawnPoint;

		/// <summary>
		/// Constructs the game object. Inherited from PlayMakerCustomNodeBase.
		/// </summary>
		public override void OnBegin ()
		{
			// INTERFACE: construct command using FSM values
			var p = new CreateGameObjectWithInjectCommandParameters (
				        gameObjectName,
				        outputGameObject,
				        spawnPoint.Value.transform.position,
				        spawnPoint.Value.transform.rotation
			        );

			// Finish is deferred to OnSpawned, so the state stays active until the mediator
			// reports the spawn done.
			GetMediator ().Dispatch (OnSpawned, p);
			// This logs right after Execute, so the output may still hold its old value if the
			// spawn completes later.
			Utility.Console.Log ("CreateGameObjectWithInject::OnBegin::outputGameObject: " + outputGameObject.Value);
		}

		public void OnSpawned ()
		{
			Finish ();
		}
	}
}
