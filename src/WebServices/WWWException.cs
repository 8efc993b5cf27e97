using System;
using UnityEngine;

namespace WebServices
{
	/// <summary>
	/// A web request that failed: its message is the request's address and the error it ended with.
	/// </summary>
	public class WWWException : Exception
	{
		public WWWException(WWW www) : base(www.url + ": " + www.error)
		{
		}
	}
}
