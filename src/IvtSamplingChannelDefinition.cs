namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    public class IvtSamplingChannelDefinition
    {
    }
}
