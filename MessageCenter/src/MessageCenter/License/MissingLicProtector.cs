namespace MessageCenter.License
{
    using App.Text;

    /// <summary>
    /// Fixed licence source: always Missing, with no day count and no vault, whatever keys are
    /// stored.
    /// </summary>
    public class MissingLicProtector : BaseLicProtector
    {
        #region IBaseLicProtector Members

        public override LicType License()
        {
            return LicType.Missing;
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
            return TextPool.PooledString76();
        }

        #endregion
    }
}
