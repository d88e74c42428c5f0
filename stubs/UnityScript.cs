// Stand-in for the UnityScript and Boo runtimes that the engine ships with its compiled scripts.
using System.Collections;

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object collection) => ((IEnumerable)collection).GetEnumerator();

        // Writes a loop variable back into its collection; the callers pass the key unchanged, so there is nothing to write.
        public static void Update(IEnumerator enumerator, object value) { }
    }
}

namespace Boo.Lang.Runtime
{
    // Only named in the scripts' using lines; this makes the namespace exist.
    public static class RuntimeServices { }
}
