// Stand-in for the vendor's setup program (RDPsServiceSetup.exe), which can't be had here:
// it prints the arguments it was started with and does nothing else.
using System;

namespace RDPsServiceSetup
{
    internal static class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("RDPsServiceSetup stand-in started with: " + string.Join(" ", args));
        }
    }
}
