namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface
{
    /// <summary>
    /// Qualifies an SMU descriptor as a GNDU, the ground unit ("GNDU").
    /// </summary>
    public class GnduQualifier
    {
    }
}
