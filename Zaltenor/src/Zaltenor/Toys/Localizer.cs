namespace Zaltenor.Toys
{
    /// <summary>
    /// Texts shared by every part of the application.
    /// </summary>
    public static class Localizer
    {
        public static string Cancel
        {
            get { return "Cancel"; }
        }
    }
}
