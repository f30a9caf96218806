/*
 * Checks that the WPF copy constructors carry every property of the licensing records across. Fill
 * gives each supported property a distinct value so a property copied into the wrong place shows
 * up, and AssertCopied compares source and copy by property name, skipping ExtensionData.
 */
using System;
using System.Collections.Generic;
using Ralvovex.Server.Common;
using Ralvovex.Server.Licensing;
using Xunit;

namespace Ralvovex.Server.Tests
{
    public class WpfCopyTests
    {
        /// <summary>
        /// Shared across every Fill call, so values differ between records as well as properties;
        /// e.g. at n = 3 a string gets its name plus 3, an int 3, a date in 2003 and a span of 3
        /// minutes.
        /// </summary>
        static int n;

        // Gives every string, int, Guid, DateTime and TimeSpan property its own value.
        static T Fill<T>(T record)
        {
            foreach (var p in typeof(T).GetProperties())
            {
                n++;
                Type t = p.PropertyType;
                object v = t == typeof(string) ? p.Name + n : t == typeof(int) ? n : t == typeof(Guid) ? Guid.NewGuid()
                    : t == typeof(DateTime) ? new DateTime(2000 + n, 1, 2, 3, 4, 5, DateTimeKind.Utc) : t == typeof(TimeSpan) ? TimeSpan.FromMinutes(n) : (object)null;
                // Properties of other types keep their defaults.
                if (v != null)
                    p.SetValue(record, v);
            }
            return record;
        }

        /// <summary>
        /// A property missing on the copy makes GetProperty return null and the test throw.
        /// </summary>
        static void AssertCopied(object source, object copy)
        {
            foreach (var p in source.GetType().GetProperties())
                if (p.Name != "ExtensionData")
                    Assert.Equal(p.GetValue(source), copy.GetType().GetProperty(p.Name).GetValue(copy));
        }

        [Fact]
        public void ConstructorsCarryEveryValueAcross()
        {
            var version = Fill(new SoftwareVersion());
            AssertCopied(version, new SoftwareVersionWPF(version));

            var computer = Fill(new LicenseComputer());
            computer.CurrentVersion = version;
            var computerWpf = new LicenseComputerWPF(computer);
            AssertCopied(computer, computerWpf);
            AssertCopied(version, new SoftwareVersionWPF(computerWpf.CurrentVersion));

            var info = Fill(new LicenseInfo());
            AssertCopied(info, new LicenseInfoWPF(info));

            // One flag set at a time, so a flag copied into another's place shows.
            foreach (var flag in typeof(License).GetProperties())
            {
                if (flag.PropertyType != typeof(bool))
                    continue;
                var license = Fill(new License());
                license.Computers = new List<LicenseComputer> { computer, Fill(new LicenseComputer()) };
                flag.SetValue(license, true);
                var licenseWpf = new LicenseWPF(license);
                AssertCopied(license, licenseWpf);
                // The copy gets its own Computers list, not the source's.
                Assert.NotSame(license.Computers, licenseWpf.Computers);
                AssertCopied(version, new SoftwareVersionWPF(new LicenseComputerWPF(licenseWpf.Computers[0]).CurrentVersion));
            }

            // A null Computers list stays null on the copy.
            Assert.Null(new LicenseWPF(new License()).Computers);
        }
    }
}
