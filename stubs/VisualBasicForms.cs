// Stand-in for the two base classes of My_Project that .NET keeps in Microsoft.VisualBasic.Forms,
// which ships for Windows only. Only their parameterless constructors are called.
namespace Microsoft.VisualBasic.ApplicationServices
{
    /// <summary>
    /// Empty here, unlike the real class, which exposes members such as CommandLineArgs.
    /// </summary>
    public class ConsoleApplicationBase
    {
    }
}

namespace Microsoft.VisualBasic.Devices
{
    public class Computer
    {
    }
}
