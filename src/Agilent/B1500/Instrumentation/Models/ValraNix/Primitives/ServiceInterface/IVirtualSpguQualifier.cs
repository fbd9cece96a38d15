namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface
{
    /// <summary>
    /// Qualifies an SPGU descriptor as virtual: a placeholder or a unit given by a script, not a
    /// unit of the configured instrument.
    /// </summary>
    public interface IVirtualSpguQualifier
    {
    }
}
