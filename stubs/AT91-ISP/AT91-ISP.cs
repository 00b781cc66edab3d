// Stand-in for Atmel's AT91-ISP installer, a Windows host program that is not rebuilt: the
// firmware upgrade starts it from the program's folder. It says what it is and installs nothing.
using System;

namespace AT91ISPStandIn
{
    class Installer
    {
        static void Main()
        {
            Console.WriteLine("AT91-ISP stand-in: nothing was installed.");
        }
    }
}
