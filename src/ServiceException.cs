/*
 * Exception carrying the service behaviour passed in at construction.
 */
using Svelto.ServiceLayer;
using System;

internal class ServiceException : Exception
{
	public ServiceException(ServiceBehaviour serviceBehaviour)
	{
		_serviceBehaviour = serviceBehaviour;
	}
	public ServiceBehaviour _serviceBehaviour;
}
