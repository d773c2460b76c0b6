/*
 * Forwards ISingleInstanceService calls to a remote service over the WCF channel that ClientBase
 * opens from the endpoint chosen at construction; the parameterless constructor relies on the
 * default endpoint configuration.
 */
using ReminderSystem.WCFHelpers;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Windows;

namespace ReminderSystem.SingleInstance
{
    public class SingleInstanceServiceClient : ClientBase<ISingleInstanceService>, ISingleInstanceService
    {
        public SingleInstanceServiceClient() { }

        public SingleInstanceServiceClient(string endpointConfigurationName) : base(endpointConfigurationName) { }
        public SingleInstanceServiceClient(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress) { }

        public SingleInstanceServiceClient(string endpointConfigurationName, EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress) { }
        /// <summary>
        /// Builds the endpoint in code from a binding and address instead of reading configuration.
        /// </summary>
        public SingleInstanceServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }


        public string GetID()
        {
            // Returns the identifier the remote service reports.
            return base.Channel.GetID();
        }

        public void SendArguments(string[] args)
        {
            base.Channel.SendArguments(args);
        }
    }
}
