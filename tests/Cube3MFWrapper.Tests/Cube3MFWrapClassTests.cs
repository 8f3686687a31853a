/*
 * Checks that Cube3MFWrapClass.GetInstance returns one shared instance until that instance is
 * disposed, and that the next call then creates a new instance that is shared in turn.
 */
using Cube3MFWrapper;
using Xunit;

namespace Cube3MFWrapper.Tests
{
    public class Cube3MFWrapClassTests
    {
        [Fact]
        public void GetInstanceSharesOneInstanceUntilDisposed()
        {
            var first = Cube3MFWrapClass.GetInstance();
            Assert.Same(first, Cube3MFWrapClass.GetInstance());

            first.Dispose();
            var second = Cube3MFWrapClass.GetInstance();
            Assert.NotSame(first, second);
            Assert.Same(second, Cube3MFWrapClass.GetInstance());
            second.Dispose();
        }
    }
}
