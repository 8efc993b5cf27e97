/*
 * Drives one looping beam sound from all aerofoil nodes. Ready starts a coroutine that, on every
 * pass, averages the audio level of the nodes whose health is not disabled. While any node is
 * active it starts or updates the sound, and otherwise it stops it. isBeamPlaying keeps PlaySound
 * from being posted again while the sound runs, and lastKnowMyPosition carries the previous
 * position so BeamOn can derive speed between passes.
 */
using Fabric;
using Svelto.DataStructures;
using Svelto.ECS;
using UnityEngine;

internal sealed class AudioListenerEngine : IQueryableNodeEngine, ICallBackOnAddEngine, IEngine
{
	private IEngineNodeDB engineNodesDB;

	/// <summary>
	/// True from the PlaySound posted in BeamOn until the StopSound posted in BeamOff.
	/// </summary>
	private bool isBeamPlaying;

	private Vector3 lastKnowMyPosition;

	public IEngineNodeDB GetNodesDB()
	{
		return engineNodesDB;
	}

	public IEngineNodeDB nodesDB
	{
		set
		{
			engineNodesDB = value;
		}
	}

	public void Ready()
	{
		TaskRunner.Instance.Run(Retick());
	}

	private void BeamOn(AerofoilNode node, float allSensorsLevelAvg)
	{
		if (!isBeamPlaying)
		{
			EventManager.Instance.PostEvent(StringLookup.Lookup(1458818176), EventAction.PlaySound, null, node.Turn.Transform.gameObject);
			isBeamPlaying = true;
		}
		// Speed in units per second from the distance covered since the last pass; 0.5 units over
		// a 0.05 s frame gives 10.
		float num = Vector3.Distance(node.Turn.Transform.position, lastKnowMyPosition) / Time.deltaTime;
		lastKnowMyPosition = node.Turn.Transform.position;
		// Maps speed to a value that is 1 at rest and falls to 0 at 10 units per second or more; a
		// speed of 4 gives 1 - 0.4 = 0.6.
		float value = 1f - Mathf.Clamp01(num * 0.1f);
		EventManager.Instance.SetParameter(StringLookup.Lookup(1458818176), node.Aerofoil.audioParamLevel, allSensorsLevelAvg, node.Turn.Transform.gameObject);
		EventManager.Instance.SetParameter(StringLookup.Lookup(1458818176), node.Aerofoil.audioParamPower, value, node.Turn.Transform.gameObject);
		EventManager.Instance.SetParameter(StringLookup.Lookup(1458818176), node.Aerofoil.audioParamLift, value, node.Turn.Transform.gameObject);
	}

	private void BeamOff()
	{
		EventManager.Instance.PostEvent(StringLookup.Lookup(1458818176), EventAction.StopSound);
		isBeamPlaying = false;
	}

	private global::System.Collections.IEnumerator Retick()
	{
		while (true)
		{
			FasterReadOnlyListCast<INode, AerofoilNode> nodes = GetNodesDB().QueryNodes<AerofoilNode>();
			float allSensorsLevelAvg = 0f;
			int numberOfActiveSensors = 0;
			for (int i = 0; i < nodes.Count; i++)
			{
				AerofoilNode node = nodes[i];
				if (!node.healthComponent.disabled)
				{
					allSensorsLevelAvg += node.Aerofoil.audioLevel;
					numberOfActiveSensors++;
				}
			}
			if (numberOfActiveSensors > 0)
			{
				// Two active nodes with levels 0.2 and 0.6 give (0.2 + 0.6) / 2 = 0.4.
				allSensorsLevelAvg /= (float)numberOfActiveSensors;
				// The first queried node supplies the transform and parameter names, whether or
				// not that node itself is disabled.
				BeamOn(nodes[0], allSensorsLevelAvg);
			}
			else
			{
				BeamOff();
			}
			// Yields after each pass, so the loop runs once per task runner step instead of
			// blocking.
			yield return null;
		}
	}
}
