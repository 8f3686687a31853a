// The native connection manager's names as this library's files use them: V1 and Module1 are its one table of
// functions, ExternAssign its allocator.
global using ConMan;
global using V1 = ConMan.Module1;

namespace NORLAVEXWinExceptions
{
}

namespace CyraZo
{
    public static unsafe class ExternAssign
    {
        public static void* @new(int size) => Module1.@new((uint)size);
    }
}
