/*
 * Gives the WCFUriBase address parts fixed values: HTTP as the scheme, set in the constructor, and
 * a constant domain and service path.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Windows;

namespace ReminderSystem.WCFHelpers
{
    public class WCFUri : WCFUriBase
    {
        public WCFUri()
        {
            UriScheme = System.Uri.UriSchemeHttp;
        }

        public override string Domain
        {
            get
            {
                return "taldaria.net";
            }
            // The setter discards the value, so the getter's constant always applies.
            set
            {
            }
        }

        public override string BaseUriStaticPart
        {
            get
            {
                return "service/Reminder.svc";
            }
            set
            {
            }
        }
    }


}
