/*
 * Holds the settings for one WCF service host and opens it. Start builds a ServiceHost from
 * ServiceType or ServiceSingletonInstance at the URI's parent address, adds one endpoint for
 * ContractType and HostBinding, and opens it, retrying on failure. A faulted host raises
 * ServiceFaulted with this object, and Close shuts the host and drops all ServiceFaulted handlers.
 * The properties must be set before Start.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Common;

namespace ReminderSystem.WCFHelpers
{
	public class WCFHostParametersBase
	{
		private byte attemptsCount = 0;
		private object wcfServiceCreationLockObj = new object();

		public WCFHostParametersBase()
		{ }

		public WCFUriBase AssociatedWCFUri { get; set; }

		public Binding HostBinding { get; set; }

		public Type ServiceType { get; set; }

		public object ServiceSingletonInstance { get; set; }

		public Type ContractType { get; set; }

		public byte AttemptsCount
		{
			get { return attemptsCount; }
		}

		public object WcfServiceCreationLockObj
		{
			get { return wcfServiceCreationLockObj; }
			set { wcfServiceCreationLockObj = value; }
		}

		private ServiceHost cmpServiceHost;

		public ServiceHost CmpServiceHost
		{
			get { return cmpServiceHost; }
			set { cmpServiceHost = value; }
		}

		/// <summary>
		/// Запускает хост сервиса.
		/// </summary>
		public virtual bool Start()
		{
			// The counter bounds the recursive retries: calls one to nine try to open, the tenth
			// resets the counter to zero and returns false, and any success also resets it.
			this.attemptsCount++;
			if (this.attemptsCount >= 10)
			{
				this.attemptsCount = 0;
				return false;
			}

			try
			{
				lock (this.wcfServiceCreationLockObj)
				{
					// An already open host is reused rather than replaced.
					if ((this.cmpServiceHost != null) && (this.cmpServiceHost.State == CommunicationState.Opened))
					{
						this.attemptsCount = 0;
						return true;
					}

					if (ServiceSingletonInstance != null)
					{
						// The instance is used only when its exact runtime type equals
						// ServiceType; otherwise WCF creates service objects from ServiceType.
						if (ServiceSingletonInstance.GetType() == ServiceType)
						{
							this.cmpServiceHost = new ServiceHost(ServiceSingletonInstance, new Uri(this.AssociatedWCFUri.FullParrentAddress));
						}
						else
						{
							this.cmpServiceHost = new ServiceHost(ServiceType, new Uri(this.AssociatedWCFUri.FullParrentAddress));
						}
					}
					else
					{
						this.cmpServiceHost = new ServiceHost(ServiceType, new Uri(this.AssociatedWCFUri.FullParrentAddress));
					}
					cmpServiceHost.AddServiceEndpoint(this.ContractType,
													  this.HostBinding,
													  this.AssociatedWCFUri.EndpointAddr);
					cmpServiceHost.Faulted += CleanMyPcServiceHost_Faulted;
					cmpServiceHost.Open();

					this.attemptsCount = 0;
					return true;
				}
			}
			catch
			{
				if (this.cmpServiceHost != null)
				{
					try
					{
						this.cmpServiceHost.Close();
					}
					catch
					{ }
				}

				// The failed host is closed before the retry, which recreates it.
				return this.Start(); //Пробуем еще раз открыть соединение
			}
		}

		public virtual void Close()
		{
			if (this.cmpServiceHost != null)
			{
				try
				{
					this.cmpServiceHost.Close();
				}
				catch
				{ }
			}

			ServiceFaulted = null;
		}

		private void CleanMyPcServiceHost_Faulted(object sender, EventArgs e)
		{
			this.RaiseServiceFaulted();
		}

		public event Action<WCFHostParametersBase> ServiceFaulted;

		private void RaiseServiceFaulted()
		{
			if (ServiceFaulted != null)
			{
				ServiceFaulted(this);
			}
		}
	}
}
