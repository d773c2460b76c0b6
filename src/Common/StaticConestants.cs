namespace Common
{
    public static class StaticConestants
    {
        /// <summary>
        /// The page the popups' buy button opens. Set the shop's real address here.
        /// </summary>
        public const string PURCHASE_URL = "https://www.example.com/purchase";
    }
}
