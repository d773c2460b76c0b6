using ReminderSystem.WCFHelpers;

namespace ReminderSystem
{
    /// <summary>
    /// Loopback base address with fixed parts; both setters throw.
    /// </summary>
    public class WCFUri : WCFUriBase
    {
        public WCFUri()
        {
        }
        public override string Domain { get { return  "127.0.0.1"; } set { throw new System.NotSupportedException(); } }
        public override string BaseUriStaticPart { get { return "Wcf" + delimiter + "service"; } set { throw new System.NotSupportedException(); } }
    }
}
