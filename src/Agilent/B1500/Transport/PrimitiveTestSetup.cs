using System;

namespace Agilent.B1500.Transport
{
    public class PrimitiveTestSetup
    {
    }
}
