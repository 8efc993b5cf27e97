/*
 * Turns a kicked-from-session server event into KickedFromSessionData and dispatches it to
 * listeners.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Services.Web.Photon;

internal sealed class KickedFromSessionEvent : EventRequestBase<KickedFromSessionData>, IEventHandler2, IAnswerHandler<KickedFromSessionData>, IDataReceiver<KickedFromSessionData>, IEventSource
{
        public KickedFromSessionEvent()
        {
        }

        public override WebServicesEventCode GetEventCode()
        {
            return WebServicesEventCode.CustomGameKickedFromSession;
        }

        protected override void HandleEvent(EventData eventData)
        {
            // The payload is a Hashtable stored under parameter key 184. A missing key or a
            // different type throws here.
            Hashtable parameters = (Hashtable)((Dictionary<byte, object>)eventData.Parameters)[184];
            string reason = (string)parameters[StringLookup.Lookup(1458803257)];
            // Both values are read by looked-up keys and cast directly, so a bad entry throws
            // before anything is dispatched.
            bool hashTableValueBool = (bool)parameters[StringLookup.Lookup(1458803255)];
            KickedFromSessionData revitalizedReason = new KickedFromSessionData(reason, hashTableValueBool);
            Dispatch(revitalizedReason);
        }
}
