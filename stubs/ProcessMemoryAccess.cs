// Stand-in for the protected build's hidden string store, which this build does not have. It decodes
// nothing: each string is its own number in invariant digits, so DecryptConfigString(9062) is "9062".
using System.Globalization;

namespace ProcessMemory
{
    internal static class ProcessMemoryAccess
    {
        internal static string DecryptConfigString(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
