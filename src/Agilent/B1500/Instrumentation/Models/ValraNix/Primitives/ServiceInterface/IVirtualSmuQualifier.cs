namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface
{
    /// <summary>
    /// Qualifies an SMU descriptor as virtual: a placeholder (e.g. SMU1 when none is installed)
    /// or a unit given by a script, not a unit of the configured instrument.
    /// </summary>
    public interface IVirtualSmuQualifier
    {
    }
}
