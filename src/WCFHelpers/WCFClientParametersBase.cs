/*
 * Holds the binding and URI a WCF client connects with.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace ReminderSystem.WCFHelpers
{
    public class WCFClientParametersBase
    {
        public WCFClientParametersBase() { }
        public WCFUriBase AssociatedWCFUri { get; set; }

        public EndpointAddress ServiceAddress
        {
            // Builds a new EndpointAddress on each read, so AssociatedWCFUri must be set first.
            get { return new EndpointAddress(AssociatedWCFUri.FullAddress); }
        }

        public Binding ClientBinding { get; set; }
    }
}
