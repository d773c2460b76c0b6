/*
 * WCF service that forwards its two operations to delegates supplied in the constructor: GetID
 * returns the result of one, and SendArguments passes the argument array to the other. With a null
 * delegate, GetID returns null and SendArguments does nothing.
 */
using System;
using System.ServiceModel;
using Common;

namespace ReminderSystem.SingleInstance
{
	/// <summary>
	/// Single instance mode lets this object be given to ServiceHost as a ready instance, which
	/// WCFHostParametersBase does when the instance's type equals ServiceType.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class SingleInstanceService : ISingleInstanceService
	{
		public SingleInstanceService(Common.Func<string> getIdImplementation, Action<string[]> sendArgumentsImlementation)
		{
			this.getIdImplementation = getIdImplementation;
			this.sendArgumentsImlementation = sendArgumentsImlementation;
		}

		private Common.Func<string> getIdImplementation;

		public Common.Func<string> GetIdImplementation
		{
			get { return getIdImplementation; }
		}

		private Action<string[]> sendArgumentsImlementation;

		public Action<string[]> SendArgumentsImlementation
		{
			get { return sendArgumentsImlementation; }
		}

		public string GetID()
		{
			if (getIdImplementation != null)
			{
				return getIdImplementation();
			}
			return null;
		}

		public void SendArguments(string[] args)
		{
			if (sendArgumentsImlementation != null)
			{
				sendArgumentsImlementation(args);
			}
		}
	}
}
