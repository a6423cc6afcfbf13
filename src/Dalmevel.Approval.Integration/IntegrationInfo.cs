using System;

namespace Dalmevel.Approval.Integration
{
    /// <summary>
    /// Offers properties to access integration info so that such information passed to users can
    /// identifies the source of the integration and matches the version of the code.
    /// </summary>
    public class IntegrationInfo
    {
        /// <summary>
        /// Gets and returns the version of the integration assembly.
        /// </summary>
        public string Version
        {
            get
            {
                return System.Reflection.Assembly.GetAssembly(typeof(IntegrationInfo)).GetName().Version.ToString();
            }
        }
    }
}
