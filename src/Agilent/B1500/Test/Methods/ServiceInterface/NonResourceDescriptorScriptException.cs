namespace Agilent.B1500.Test.Methods.ServiceInterface
{
    /// <summary>
    /// A script that does not evaluate to a resource descriptor (a measurement unit).
    /// </summary>
    public class NonResourceDescriptorScriptException : NonDescriptorScriptException
    {
        // --- CONSTRUCTORS ---

        public NonResourceDescriptorScriptException(string script)
            : base(script)
        {
        }
    }
}
