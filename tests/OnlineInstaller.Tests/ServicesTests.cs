using System;
using System.Linq;
using System.Threading;
using Xunit;

namespace OnlineInstaller.Tests
{
    public class ServicesTests
    {
        [Fact]
        public void TheCountryOfTheCallersAddressComesFromTheIpServices()
        {
            // The stand-in's table answers DE for this machine's address.
            var locator = new UserGeoLocator();
            Assert.Equal("DE", locator.CountryCode);
            Assert.Equal("Germany", locator.CountryName);
        }

        [Fact]
        public void ForEachRunsTheActionOnceForEveryItemOnAtMostNWorkers()
        {
            var seen = new System.Collections.Concurrent.ConcurrentBag<int>();
            int running = 0, most = 0;
            Parallel.ForEach(Enumerable.Range(0, 40).ToArray(), 3, item =>
            {
                int now = Interlocked.Increment(ref running);
                lock (seen) most = Math.Max(most, now);
                Thread.Sleep(5);
                seen.Add(item);
                Interlocked.Decrement(ref running);
            });
            Assert.Equal(Enumerable.Range(0, 40), seen.OrderBy(item => item));
            Assert.InRange(most, 1, 3);
        }

        [Fact]
        public void AnExceptionInTheActionReachesTheCaller()
        {
            var error = Assert.Throws<InvalidOperationException>(() =>
                Parallel.ForEach(new[] { 1, 2, 3 }, 2, item => { if (item == 2) throw new InvalidOperationException("item 2"); }));
            Assert.Equal("item 2", error.Message);
        }
    }
}
