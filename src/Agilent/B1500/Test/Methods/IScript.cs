namespace Agilent.B1500.Test.Methods
{
    /// <summary>
    /// A setting whose values may be scripts, resolved against a script context.
    /// </summary>
    public interface IScript
    {
        // --- PUBLISHED METHODS ---

        void Evaluate(IScriptContext context);
    }
}
