/*
 * Assembles WCF endpoint addresses from parts. The scheme defaults to net.pipe, the derived class
 * supplies Domain and BaseUriStaticPart, and the user name, service address, suffix and endpoint
 * follow, joined by the delimiter. A null Suffix is written as NullSuffix, and the full and
 * relative forms differ only in whether the base part comes first.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace ReminderSystem.WCFHelpers
{
    /// <summary>
    /// Class do not do any checkings!
    /// ex: http://127.0.0.1:8732/SomeService/UserName/88/
    /// </summary>
    public abstract class WCFUriBase
    {
        public const string delimiter = "/";
        public const string NullSuffix = "static";
        private string uriScheme = Uri.UriSchemeNetPipe;
        private string endpointAddr = string.Empty;

        #region UserName and Suffix

        /// <summary>
        /// Worked out once per process from the Windows user name through MakeSafeUriPart.
        /// </summary>
        public static string AppUserName = MakeSafeUriPart(Environment.UserName);
        public static string SystemUserName = "System";

        #endregion

        public virtual string UriScheme
        {
            get { return uriScheme; }
            set { uriScheme = value; }
        }

        public abstract string Domain{ get; set; }

        public abstract string BaseUriStaticPart { get; set; }
        public virtual string BaseUriPart { get { return UriScheme + Uri.SchemeDelimiter + Domain + delimiter + BaseUriStaticPart; } }
        public virtual string EndpointAddr { get { return endpointAddr; } set { endpointAddr = value; } }


        public virtual string UserName { get; set; }
        public virtual string Suffix { get; set; }
        public virtual string ServiceAddr { get; set; }

        public string FullAddress
        {
            get { return BaseUriPart + delimiter + UserName + delimiter + ServiceAddr + delimiter + (Suffix??NullSuffix) + delimiter + EndpointAddr; }

        }

        public string FullParrentAddress
        {
            get { return BaseUriPart + delimiter + UserName + delimiter + ServiceAddr + delimiter + (Suffix??NullSuffix) + delimiter; }

        }

        public string RelativeAddress
        {
            get { return UserName + delimiter + ServiceAddr + delimiter + (Suffix??NullSuffix) + delimiter + EndpointAddr; }

        }
        public string RelativeParentAddress
        {
            get { return UserName + delimiter + ServiceAddr + delimiter + (Suffix??NullSuffix) + delimiter; }

        }

        /// <summary>
        /// Hashes the UTF-16 little-endian bytes of id with MD5 and returns 32 uppercase hex digits
        /// with the dashes removed; a null id throws from GetBytes.
        /// </summary>
        public static string GetMD5SuffixFromId(string id)
        {
            using (MD5 md5 = new MD5CryptoServiceProvider())
            {
                return BitConverter.ToString(md5.ComputeHash(Encoding.Unicode.GetBytes(id))).Replace("-", "");
            }
        }

        private static string MakeSafeUriPart(string uriPart)
        {
            // Strip out characters that would be problematic in an address part.
            string safeUriPart = uriPart ?? "nullUriPart";

            // Every occurrence of an offending character is replaced at once, and the length never
            // changes, so i stays valid. For example, a.b-c becomes a_b_c. Char.IsLetterOrDigit
            // also accepts non-ASCII letters, so those are kept.
            for (int i = 0; i < safeUriPart.Length; i++)
            {
                if (!Char.IsLetterOrDigit(safeUriPart, i))
                {
                    if (safeUriPart[i] != '_')
                        safeUriPart = safeUriPart.Replace(safeUriPart[i], '_');
                }
            }

            return safeUriPart;
        }
    }
}
