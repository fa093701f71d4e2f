/*
 * Holds the add-in's adaptation, which is read from the appSettings key Adaptation on first
 * request and then kept for the rest of the process.
 */
using System;
using System.Configuration;

namespace Telbeno.Zalsatia.Common
{
    public enum TelbenoAdaptation
    {
        UK,
        TenderSys,
        LDB_CA
    }

    /// <summary>
    /// the add-in's configuration, read once from the running application's appSettings
    /// </summary>
    public class TelbenoConfiguration
    {
        private static TelbenoConfiguration _instance = null;

        public static TelbenoConfiguration TelbenoConfigurationInstance
        {
            get
            {
                // The instance is built on first access, so any later change to appSettings is not
                // seen.
                if (_instance == null)
                    _instance = new TelbenoConfiguration();
                return _instance;
            }
        }

        public TelbenoAdaptation Adaptation { get; private set; }

        private TelbenoConfiguration()
        {
            string adaptation = ConfigurationManager.AppSettings["Adaptation"];
            // A missing key gives UK; Enum.Parse is case-sensitive here, so any other value must
            // match a member name exactly or it throws ArgumentException.
            Adaptation = adaptation == null ? TelbenoAdaptation.UK : (TelbenoAdaptation)Enum.Parse(typeof(TelbenoAdaptation), adaptation);
        }
    }
}
