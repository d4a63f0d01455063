// Stand-in for the protected build's start-up hook, which this build does not have: it primes nothing.
namespace Bootstrap
{
    internal static class Warmup
    {
        internal static void Prime()
        {
        }
    }
}
