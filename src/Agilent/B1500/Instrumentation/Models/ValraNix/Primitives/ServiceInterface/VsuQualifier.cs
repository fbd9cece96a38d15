namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface
{
    /// <summary>
    /// Qualifies an SMU descriptor as a VSU, a voltage source unit ("VSU1" ...).
    /// </summary>
    public class VsuQualifier
    {
    }
}
