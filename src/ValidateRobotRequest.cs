/*
 * A cached server operation returning code 135 that requests robot validation and reads the result
 * from response key 154. It also acts as a task: isDone turns true once a response has been
 * parsed. ClearCache through IRobotValidator drops the cached response.
 */
using System.Collections.Generic;
using System.Diagnostics;
using ExitGames.Client.Photon;
using Services.Web.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class ValidateRobotRequest : CachedOperation<ValidateRobotForBrawlResult>, IRobotValidator, IServiceRequest,
        IAnswerOnComplete<ValidateRobotForBrawlResult>, ITask, IAbstractTask
{
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool done;

        public ValidateRobotRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458726425), 0)
        {
        }

        protected override byte GetOperationCode()
        {
            return 135;
        }

        public bool isDone => done;

        private void SetDone(bool value)
        {
            done = value;
        }

        protected override OperationRequest CreateRequest()
        {
            // The request carries no parameters, only the operation code.
            return new OperationRequest()
            {
                OperationCode = GetOperationCode(),
                Parameters = new Dictionary<byte, object>()
            };
        }

        protected override ValidateRobotForBrawlResult ParseResponse(OperationResponse response)
        {
            ValidateRobotForBrawlResult result = (ValidateRobotForBrawlResult)response[154];
            // done is set only after the cast succeeds, so a failing cast leaves isDone false.
            SetDone(true);
            return result;
        }

        void IRobotValidator.ClearCache()
        {
            ClearCachedResponse();
        }
}
