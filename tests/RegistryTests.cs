using pelvovio.lib;
using Xunit;

namespace pelvovio.tests
{
    /// <summary>
    /// The device owner name that the program needs to start, read through Registry.cs from the
    /// coredll stand-in's registry.
    /// </summary>
    public class RegistryTests
    {
        [Fact]
        public void OwnerNameIsTheTextBeforeItsNulAndEmptyWhenNoneIsSet()
        {
            TheProgram.SetOwner("");
            Assert.Equal("", Registry.GetOwnerName());

            TheProgram.SetOwnerValue("Tester");
            Assert.Equal("", Registry.GetOwnerName());

            TheProgram.SetOwner("Tester");
            Assert.Equal("Tester", Registry.GetOwnerName());
        }
    }
}
