namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface
{
    /// <summary>
    /// Qualifies an SMU descriptor as a VMU, a voltage monitor unit ("VMU1" ...).
    /// </summary>
    public class VmuQualifier
    {
    }
}
