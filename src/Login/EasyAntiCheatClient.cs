/*
 * Connects this component to the EasyAntiCheat client Runtime. Init assigns the state-change and
 * load-completed callbacks. Once loading reports Success, a coroutine polls Runtime status about
 * every 10 ms. Errors from either callback are logged along with an EACException carrying the
 * localized failed-user-check text, and on application quit the connection is reset and the
 * runtime released.
 */
using EasyAntiCheat.Client;
using EasyAntiCheat.Client.Hydra;
using System.Collections;
using Svelto.Tasks.Enumerators;
using UnityEngine;

namespace Login
{
	using LoadResult = EasyAntiCheat.Client.LoadResult;

	internal class EasyAntiCheatClient : MonoBehaviour
	{
		private WaitForSecondsEnumerator _wait10ms;

		public void Init()
		{
			// Init has to run for these callbacks to be assigned, since nothing else in this class
			// sets them.
			Runtime.OnStateChanged = OnStateChanged;
			Runtime.OnLoadCompleted = OnLoadCompleted;
		}

		private IEnumerator Tick()
		{
			while (true)
			{
				// This loop has no exit and polls once per wait.
				Runtime.PollStatus();
				yield return _wait10ms;
			}
		}

		private void OnStateChanged(object sender, StateChangedEventArgs eventArgs)
		{
			switch (eventArgs.Type)
			{
			case StateChangeType.Error:
			{
				var msg = string.Format("EAC Error. Shutting down. Error message is: {0}", eventArgs.Message);
				Utility.Console.LogError(msg);
				Utility.Console.LogException(new EACException(StringTable.Instance.GetString("popup_failedtocheckuser_body")));
				break;
				}
			default:
				Utility.Console.Log(string.Format("EAC {0} occurred: {1}", eventArgs.Type, eventArgs.Message));
				break;
			}
		}

		private void OnApplicationQuit()
		{
			Utility.Console.Log("Shutting down EAC");
			Runtime.ConnectionReset();
			Runtime.Release();
		}

		private void OnLoadCompleted(object sender, LoadCompletedEventArgs eventArgs)
		{
			switch (eventArgs.Status)
			{
			case LoadResult.Success:
				Utility.Console.Log("EAC started " + eventArgs.Message);
				// The wait object is created before the coroutine starts because Tick yields it on
				// every pass.
				_wait10ms = new WaitForSecondsEnumerator(0.01f);
				StartCoroutine(Tick());
				break;
			default:
				Utility.Console.LogError("EAC started " + eventArgs.Status + " - " + eventArgs.Message);
				Utility.Console.LogException(new EACException(StringTable.Instance.GetString("popup_failedtocheckuser_body")));
				break;
			}
		}
	}
}
