// Stand-in for Fabric's EventManager: the game posts its audio events here; no sound is played, so no event is ever active.
using UnityEngine;
using Object = UnityEngine.Object;

namespace Fabric
{
    public enum EventAction
    {
        PlaySound,
        StopSound,
        PlayEvent
    }

    public class EventManager : Object
    {
        public static readonly EventManager Instance = new EventManager();

        public bool PostEvent(string eventName)
        {
            return PostEvent(eventName, EventAction.PlaySound, null, null);
        }

        public bool PostEvent(string eventName, EventAction eventAction)
        {
            return PostEvent(eventName, eventAction, null, null);
        }

        public bool PostEvent(string eventName, GameObject parentGameObject)
        {
            return PostEvent(eventName, EventAction.PlaySound, null, parentGameObject);
        }

        public bool PostEvent(string eventName, EventAction eventAction, GameObject parentGameObject)
        {
            return PostEvent(eventName, eventAction, null, parentGameObject);
        }

        /// <summary>
        /// Every argument is ignored and true is always given, while Fabric gives false for an
        /// event that nothing handles.
        /// </summary>
        public bool PostEvent(string eventName, EventAction eventAction, object parameter, GameObject parentGameObject)
        {
            return true;
        }

        public bool SetParameter(string eventName, string parameterName, float value, GameObject parentGameObject)
        {
            return true;
        }

        public void SetGlobalParameter(string parameterName, float value)
        {
        }

        public bool IsEventActive(string eventName, GameObject parentGameObject)
        {
            return false;
        }
    }

    public class FabricManager
    {
        public static readonly FabricManager Instance = new FabricManager();

        public void SetLanguageByName(string language)
        {
        }

        public void Stop(float fadeTime)
        {
        }
    }
}
