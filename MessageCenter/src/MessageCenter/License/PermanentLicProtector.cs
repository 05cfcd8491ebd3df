namespace MessageCenter.License
{
    using App.Text;

    /// <summary>
    /// Fixed licence source: always Permanent, with no day count and no vault, whatever keys are
    /// stored.
    /// </summary>
    public class PermanentLicProtector : BaseLicProtector
    {
        #region IBaseLicProtector Members

        public override LicType License()
        {
            return LicType.Permanent;
        }

        public override int DaysLeft()
        {
            // A value of -1 means there is no remaining-days count.
            return -1;
        }

        public override bool VaultEnabled()
        {
            return false;
        }

        public override string SerialKey()
        {
            return TextPool.PooledString77();
        }

        #endregion
    }
}
