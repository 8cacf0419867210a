using System;
using System.IO;
using pelvovio.lib;
using Xunit;

namespace pelvovio.tests
{
    /// <summary>
    /// The device registry and device id, through Registry.cs. Each test gets an empty registry
    /// folder (the coredll stand-in keeps the registry under $COREDLL_REGISTRY).
    /// </summary>
    public class RegistryTests : IDisposable
    {
        private const string OWNER_KEY = @"\ControlPanel\Owner";
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "bibleone-registry-" + Guid.NewGuid().ToString("N"));

        public RegistryTests()
        {
            Environment.SetEnvironmentVariable("COREDLL_REGISTRY", _dir);
        }

        public void Dispose()
        {
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        [Fact]
        public void ValuesRoundTripAndMissingOnesGiveError2()
        {
            Assert.Equal(2, Registry.CreateValueString(Registry.HKLM, Registry.REGISTRY_KEY, "Name", "abc"));
            Assert.Equal(0, Registry.CreateKey(Registry.HKLM, Registry.REGISTRY_KEY));

            string text = null;
            uint number = 0;
            Assert.Equal(0, Registry.CreateValueString(Registry.HKLM, Registry.REGISTRY_KEY, "Name", "abc"));
            Assert.Equal(0, Registry.GetStringValue(Registry.HKLM, Registry.REGISTRY_KEY, "Name", ref text));
            Assert.Equal("abc", text);
            Assert.Equal(0, Registry.CreateValueDWORD(Registry.HKLM, Registry.REGISTRY_KEY, "Count", 0xC0FFEE));
            Assert.Equal(0, Registry.GetDWORDValue(Registry.HKLM, Registry.REGISTRY_KEY, "Count", ref number));
            Assert.Equal(0xC0FFEEu, number);

            Assert.Equal(0, Registry.DeleteValue(Registry.HKLM, Registry.REGISTRY_KEY, "Name"));
            Assert.Equal(2, Registry.GetStringValue(Registry.HKLM, Registry.REGISTRY_KEY, "Name", ref text));
            Assert.Equal(2, Registry.DeleteValue(Registry.HKLM, Registry.REGISTRY_KEY, "Name"));
        }

        [Fact]
        public void OwnerNameIsTheTextBeforeItsNulAndEmptyWhenNoneIsSet()
        {
            Assert.Equal("", Registry.GetOwnerName());

            Registry.CreateKey(Registry.HKCU, OWNER_KEY);
            Registry.CreateValueString(Registry.HKCU, OWNER_KEY, "Owner", "Tester");
            Assert.Equal("", Registry.GetOwnerName());

            Registry.CreateValueString(Registry.HKCU, OWNER_KEY, "Owner", "Tester\0");
            Assert.Equal("Tester", Registry.GetOwnerName());
        }

        [Fact]
        public void DeviceIdIsTheSameOnEveryCall()
        {
            string id = Registry.GetDeviceID();

            Assert.Matches("^[0-9A-F]{8}-[0-9A-F]{4}-[0-9A-F]{4}-[0-9A-F]{4}-[0-9A-F]+$", id);
            Assert.Equal(id, Registry.GetDeviceID());
        }
    }
}
