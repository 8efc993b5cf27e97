using System;

namespace Svelto.ServiceLayer
{
    /// <summary>
    /// What a failed request tells its caller: the error to show (title, body, code, and the
    /// exception when one was thrown) and what the two choices of the error dialog do: the main one
    /// (retry, as a rule) and an alternative.
    /// </summary>
    public class ServiceBehaviour
    {
        public ServiceBehaviour(string errorTitle, string errorBody, int errorCode = 0)
        {
            this.errorTitle = errorTitle;
            this.errorBody = errorBody;
            this.errorCode = errorCode;
        }

        public string errorTitle { get; set; }
        public string errorBody { get; set; }
        public int errorCode { get; set; }
        public Exception exceptionThrown { get; set; }

        public Action MainBehaviour { get; set; }
        public string mainText { get; set; }

        public Action Alternative { get; private set; }
        public string alternativeText { get; private set; }

        internal ServiceReasonCode? reasonID { get; set; }
        public string serverReason { get; set; }
        public string guidParameterCode { get; set; }

        /// <summary>
        /// Records the exception and tells the answer's failure callback. No caller tells what the
        /// flag means; it changes nothing here.
        /// </summary>
        public void Failed(Exception exception, IServiceFailedAnswer answer, bool flag)
        {
            exceptionThrown = exception;

            if (answer != null && answer.failed != null)
                answer.failed(this);
        }

        public void SetAlternativeBehaviour(Action alternative, string text)
        {
            Alternative = alternative;
            alternativeText = text;
        }
    }
}
