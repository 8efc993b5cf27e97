/*
 * Packages the prefab name, the output variable, and a spawn position and rotation for a
 * game-object creation command, and hands each back by requested type. The two FSM variables are
 * held by reference, so the caller that built this sees anything written into the output
 * FsmGameObject.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace PlayMaker
{
	/// <summary>
	/// create a gameobject FSM from within a FSM and also handle injection correctly.
	/// </summary>
	[ActionCategory (ActionCategory.GameLogic)]
	[HutongGames.PlayMaker.Tooltip ("create a gameobject FSM from within a FSM and also handle injection correctly.")]
	public class CreateGameObjectWithInjectCommandParameters : CommandParametersBase
	{
		private FsmString m_GameObjectName;
		private FsmGameObject m_Result;
		private Vector3 m_Position;
		private Quaternion m_Rotation;

		public CreateGameObjectWithInjectCommandParameters (FsmString gameObjectName, FsmGameObject outputGameObject, Vector3 position, Quaternion rotation)
		{
			m_GameObjectName = gameObjectName;
			m_Result = outputGameObject;
			m_Position = position;
			m_Rotation = rotation;
		}

		/// <summary>
		/// Picks the field by T alone. string yields the name's current Value, while FsmString
		/// yields the variable itself. Vector3 and Quaternion return the copies taken at
		/// construction, and any other type throws.
		/// </summary>
		public T GetInputParameters<T> ()
		{
			if (typeof(T) == typeof(string)) {
				return (T)(object)(m_GameObjectName.Value);
			} else if (typeof(T) == typeof(Vector3)) {
				return (T)(object)(m_Position);
			} else if (typeof(T) == typeof(Quaternion)) {
				return (T)(object)(m_Rotation);
			} else if (typeof(T) == typeof(FsmGameObject)) {
				return (T)(object)(m_Result);
			} else if (typeof(T) == typeof(FsmString)) {
				return (T)(object)(m_GameObjectName);
			} else {
				throw new Exception ("not implemented");
			}
		}
	}
}
