using HutongGames.PlayMaker;

namespace PlayMaker
{
	/// <summary>
	/// OPENCRATESCREEN: fills in the corresponding game object array with gameobjects for the cubes to show
	/// </summary>
	[Tooltip ("OPENCRATESCREEN: fills in the corresponding game object array with gameobjects for the cubes to show")]
	[ActionCategory (ActionCategory.GameLogic)]
	public class GetCubeGameObjectsNode : PlayMakerCustomNodeBase
	{
		[Tooltip ("output: cube gameobjects for the slots.")]
		[ArrayEditor (VariableType.GameObject)]
		public FsmArray gameObjectArray;
		[Tooltip ("output: quantity of regular cube slots in this crate")]
		[ArrayEditor (VariableType.GameObject)]
		public FsmInt numRegularCubeSlotsInCrate;
		[Tooltip ("output: quantity of premium cube slots in this crate")]
		[ArrayEditor (VariableType.GameObject)]
		public FsmInt numPremiumCubeSlotsInCrate;
		[Tooltip ("output: the sum of both of the above")]
		[ArrayEditor (VariableType.GameObject)]
		public FsmInt numCubeSlotsInCrate;
		
		public GetCubeGameObjectsNode ()
		{
		}

		public override void OnBegin ()
		{
			//Let's request the values from the mediator.
			var args = new GetCubeGameObjectsRequestInputParameters ();
			IPlayMakerDataRequest request = new GetCubeGameObjectsRequest (args, OnRequestResultReturned);
			GetDataRequestHandler ().Dispatch (request);
		}

		//Invoked when the host receives the get cube game objects request return.
		public void OnRequestResultReturned (GetCubeGameObjectsRequestReturnResult requestResult)
		{
			// Always sized to eight slots, whatever count the handler returns, so the FSM can
			// index slots 0 to 7.
			gameObjectArray.Resize (8);
			// A null cubeGameObjects, which the default results leave, counts as no objects.
			int v = requestResult.cubeGameObjects == null ? 0 : requestResult.cubeGameObjects.Length;
			// Slots past the returned objects are set to null, and objects past the eighth are
			// dropped; three returned objects fill 0 to 2 and null 3 to 7.
			for (int i = 0; i < 8; ++i) {
				if (i < v) {
					gameObjectArray.Set (i, requestResult.cubeGameObjects.GetValue (i));
				} else {
					gameObjectArray.Set (i, null);
				}
			}
			
			//Store the returned value in the FSM
			numRegularCubeSlotsInCrate.Value = requestResult.numberOfRegularCubesInCrate;
			numPremiumCubeSlotsInCrate.Value = requestResult.numberOfPremiumCubesInCrate;
			// The total is summed here; with 5 regular and 2 premium slots it is 7.
			numCubeSlotsInCrate.Value = requestResult.numberOfRegularCubesInCrate + requestResult.numberOfPremiumCubesInCrate;
			Finish ();
		}
	}
}
