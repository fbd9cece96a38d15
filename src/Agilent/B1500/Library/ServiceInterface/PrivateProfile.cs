namespace Agilent.B1500.Library.ServiceInterface
{
    /// <summary>
    /// Marks a function module whose profile is private to its plug-in.
    /// </summary>
    public class PrivateProfile
    {
        // --- CONSTRUCTORS ---

        public PrivateProfile()
        {
        }
    }
}
