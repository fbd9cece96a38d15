using System.Drawing;

namespace Agilent.B1500.Test.Methods.ServiceInterface
{
    /// <summary>
    /// What the host shows for a test type: its name, description and icon.
    /// </summary>
    public interface ITestProfile
    {
        string Name { get; }

        string Description { get; }

        Image Icon { get; }
    }
}
