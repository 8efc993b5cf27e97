/*
 * An authenticated server command that returns operation code 4 and sends the key and path of one
 * resource entry.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class SocialSessionRequest : ServerActionCommand, IPhotonRequest4, IServiceRequest<ResourceEntry2>,
        IAnswerOnComplete, IServiceRequest
{
        private ResourceEntry2 entry;

        public SocialSessionRequest() : base(StringLookup.Lookup(1458747434), StringLookup.Lookup(1458747393), 0)
        {
        }

        public override bool RequiresAuth()
        {
            return true;
        }

        protected override byte GetOperationCode()
        {
            return 4;
        }

        /// <summary>
        /// Inject must be called first so that entry holds the data to send. Keys 3 and 16 carry
        /// its key and path.
        /// </summary>
        protected override OperationRequest CreateOperationRequest()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[3] = entry.key;
            parameters[16] = entry.path;
            return new OperationRequest()
            {
                Parameters = parameters
            };
        }

        /// <summary>
        /// Stores the entry for the next CreateOperationRequest. A later call replaces it.
        /// </summary>
        public void Inject(ResourceEntry2 data)
        {
            entry = data;
        }
}
