/*
 * Reports the result of an update check: the running version, the newest version the service
 * offered, and the download address and release notes that came with it. Values are fixed at
 * construction, and whether an update exists is left to comparing the two versions.
 */
using System;
using System.Runtime.InteropServices;

namespace QLM
{
    [ComVisible(false)]
    class Updates
    {
        //*************************************

        private Version m_CurrentVersion;
        private Version m_AvailableVersion;
        private string m_DownloadUrl;
        private string m_Notes;

        //***************************************************
        public Updates(Version currentVersion)
        {
            // Describes the no-update case: the available version equals the current one, and the
            // download address and notes are empty.
            this.m_CurrentVersion = currentVersion;
            this.m_AvailableVersion = currentVersion;
            this.m_DownloadUrl = string.Empty;
            this.m_Notes = string.Empty;
        }

        //***************************************************
        public Updates(Version currentVersion, Version availableVersion, string downloadUrl, string notes)
        {
            this.m_CurrentVersion = currentVersion;
            this.m_AvailableVersion = availableVersion;
            this.m_DownloadUrl = downloadUrl;
            this.m_Notes = notes;
        }

        //*************************************

        //***************************************************
        public Version CurrentVersion
        {
            get { return this.m_CurrentVersion; }
        }

        //***************************************************
        public Version AvailableVersion
        {
            get { return this.m_AvailableVersion; }
        }

        //***************************************************
        public string DownloadUrl
        {
            get { return this.m_DownloadUrl; }
        }
        public string Notes
        {
            get { return this.m_Notes; }
        }
//*************************************
    }
}
