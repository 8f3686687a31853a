// The native connection manager's names as this library's files use them: Module1 is its table of functions,
// ExternAssign its allocator.
global using ConMan;

namespace CyraZo
{
    public static unsafe class ExternAssign
    {
        public static void* @new(int size) => Module1.@new((uint)size);
    }
}
