/*
 * Tests Register and GetRegistration against the real current-user registry key. Constructor and
 * Dispose both delete the value, so each test starts unregistered and leaves nothing behind.
 */
using System;
using Microsoft.Win32;
using Xunit;

namespace GalbeRa.Tests
{
    // Begins and ends unregistered
    public class ActivationTests : IDisposable
    {
        public ActivationTests()
        {
            ClearRegistration();
        }

        public void Dispose()
        {
            ClearRegistration();
        }

        static void ClearRegistration()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\MinoTix2010\\PMDG737NGXRB", true))
            {
                if (key != null)
                {
                    // Passing false makes a missing value no error.
                    key.DeleteValue("Registration", false);
                }
            }
        }

        [Fact]
        public void RegisterStoresTheRegistration()
        {
            // Confirms the constructor's clearing before registering.
            Assert.False(MinoTix.GetRegistration());

            Assert.True(MinoTix.Register("Smith"));
            Assert.True(MinoTix.GetRegistration());
        }
    }
}
