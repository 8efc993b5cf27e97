/*
 * Parameters object with no data, whose GetInputParameters throws for every type asked.
 */
using System;

namespace PlayMaker
{
	public class FinishedReachedStateNodeInputParameters : CommandParametersBase
	{
		
		public FinishedReachedStateNodeInputParameters ()
		{
		}

		public T GetInputParameters<T> ()
		{
			throw new Exception ("not implemented");
		}
	}
}
