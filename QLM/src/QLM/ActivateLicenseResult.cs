/*
 * Carries the outcome of one license activation back from LicenseValidator.ActivateLicense. It
 * holds the machine ID used, the raw service response, the message and license info parsed from
 * that response, and whether parsing reported success; the values are fixed at construction and
 * exposed read-only.
 */
using System.Runtime.InteropServices;
using InteractiveStudios.QlmLicenseLib;

namespace QLM
{
    [ComVisible(false)]
    class ActivateLicenseResult
    {
        private string m_MachineID;
        /// <summary>
        /// Raw text returned by the activation web service, before it is parsed.
        /// </summary>
        private string m_Response;
        private string m_Message;
        private ILicenseInfo m_LicenseInfo;
        /// <summary>
        /// Success flag as returned by the license library's result parser, so a reply that was
        /// received but rejected gives false here rather than an exception.
        /// </summary>
        private bool m_Ok;

        //***************************************************
        public ActivateLicenseResult(string machineID, string response, string message, ILicenseInfo licenseInfo, bool activateOk)
        {
            this.m_MachineID = machineID;
            this.m_Response = response;
            this.m_Message = message;
            this.m_LicenseInfo = licenseInfo;
            this.m_Ok = activateOk;
        }

        //***************************************************
        public string MachineID
        {
            get { return this.m_MachineID; }
        }

        //***************************************************
        public string Response
        {
            get { return this.m_Response; }
        }

        //***************************************************
        public string Message
        {
            get { return this.m_Message; }
        }

        //***************************************************
        public ILicenseInfo LicenseInfo
        {
            get { return this.m_LicenseInfo; }
        }

        //***************************************************
        public bool ActivateOk
        {
            get { return this.m_Ok; }
        }
    }

}
