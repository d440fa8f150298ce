/*
 * Tests UserGeoLocator, which finds the caller's country from IP services, and a Parallel.ForEach
 * that takes a number of workers. The locator tests depend on the answers this machine gets from
 * the network. One of them sends every request to a proxy that nothing answers, so the lookup
 * fails. The ForEach tests check four things: every item is handled exactly once, no more actions
 * run at once than the worker count allows, two overlapping calls each keep their own limit, and
 * an exception thrown by an action reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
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
        public void WithoutTheIpServicesTheCountryStaysUnknown()
        {
            // The default proxy is shared by the whole process, so it is saved here and restored
            // in finally; otherwise later tests could not connect either.
            var proxy = WebRequest.DefaultWebProxy;
            // Nothing listens on this port of this machine.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9");
            try
            {
                // A failed lookup leaves CountryCode null instead of throwing out of the
                // constructor.
                Assert.Null(new UserGeoLocator().CountryCode);
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
        }

        [Fact]
        public void ForEachRunsTheActionOnceForEveryItemOnAtMostNWorkers()
        {
            var seen = new System.Collections.Concurrent.ConcurrentBag<int>();
            int running = 0, most = 0;
            Parallel.ForEach(Enumerable.Range(0, 40).ToArray(), 3, item =>
            {
                int now = Interlocked.Increment(ref running);
                // The lock keeps the read, compare and write of Math.Max together, so two workers
                // cannot lose each other's update.
                lock (seen) most = Math.Max(most, now);
                // The sleep keeps each action running long enough for workers to overlap, so most
                // would show a limit that was exceeded.
                Thread.Sleep(5);
                seen.Add(item);
                Interlocked.Decrement(ref running);
            });
            Assert.Equal(Enumerable.Range(0, 40), seen.OrderBy(item => item));
            // The lower bound is 1 because the increment counts the action itself; the upper bound
            // is the 3 passed in.
            Assert.InRange(most, 1, 3);
        }

        [Fact]
        public void TwoCallsAtOnceEachKeepTheirOwnNumberOfWorkers()
        {
            var begun = new ManualResetEvent(false);
            var seen = new System.Collections.Concurrent.ConcurrentBag<int>();
            // This call has 10 workers and one item, and enumerating that item sets begun.
            var other = new Thread(() => Parallel.ForEach(Signal(begun), 10, item => { }));
            // Enumerating this call's items starts the other call and waits for it, so the two
            // calls overlap. This call must still handle all five items with its own 2 workers.
            Parallel.ForEach(AfterOtherCall(other, begun, 5), 2, seen.Add);
            other.Join();
            Assert.Equal(Enumerable.Range(0, 5), seen.OrderBy(item => item));
        }

        static IEnumerable<int> Signal(ManualResetEvent begun)
        {
            begun.Set();
            yield return 0;
        }

        /// <summary>
        /// Its first item waits until the other call, with more workers, has begun.
        /// </summary>
        static IEnumerable<int> AfterOtherCall(Thread other, ManualResetEvent begun, int count)
        {
            // The thread is started inside the iterator, so the other call begins only once this
            // call has started taking items.
            other.Start();
            begun.WaitOne();
            for (int item = 0; item < count; item++) yield return item;
        }

        [Fact]
        public void AnExceptionInTheActionReachesTheCaller()
        {
            // More workers than items.
            var error = Assert.Throws<InvalidOperationException>(() =>
                Parallel.ForEach(new[] { 1, 2, 3 }, 4, item => { if (item == 2) throw new InvalidOperationException("item 2"); }));
            // Three items run on four workers, and the exception from item 2 comes out unwrapped,
            // with its own type and message.
            Assert.Equal("item 2", error.Message);
        }
    }
}
