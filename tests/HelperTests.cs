/*
 * Tests three helpers: a TempValue flag that turns itself off some time after Set, a Log that
 * appends stamped lines to a file, and a PersistEquality that matches entities by EntityLabel
 * alone.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using DrawControl3dWrapper;
using Xbim.Common;
using Xbim.Common.Metadata;
using Xunit;

namespace Tests
{
    public class HelperTests
    {
        [Fact]
        public void TempValueIsSetThenClearsItself()
        {
            var value = new TempValue();
            value.Set();
            Assert.True(value.isSetted);

            // Polls every 10 ms for at most 5 seconds, so the test still ends if the flag never
            // clears, and the assert below then fails.
            var clock = Stopwatch.StartNew();
            while (value.isSetted && clock.ElapsedMilliseconds < 5000)
                Thread.Sleep(10);
            Assert.False(value.isSetted);
        }

        [Fact]
        public void LogAppendsTimedLines()
        {
            // GetTempFileName creates an empty file, so the two appends give exactly two lines.
            var file = Path.GetTempFileName();
            var log = new Log(file);
            log.log("first");
            log.log("second");

            var lines = File.ReadAllLines(log.GetFilename());
            Assert.Equal(2, lines.Length);
            // The leading space checks that the text follows the time stamp and its separator.
            Assert.EndsWith(" first", lines[0]);
            Assert.EndsWith(" second", lines[1]);
        }

        private class Entity : IPersistEntity
        {
            public int EntityLabel { get; set; }
            public IModel Model { get; set; }
            public ExpressType ExpressType { get; set; }
        }

        [Fact]
        public void PersistEqualityComparesByLabelOnly()
        {
            var equality = new PersistEquality();
            var a = new Entity { EntityLabel = 7, ExpressType = new ExpressType() };
            // b has no ExpressType, so equality must ignore it and compare the label only.
            var b = new Entity { EntityLabel = 7 };

            Assert.True(equality.Equals(a, b));
            Assert.Equal(equality.GetHashCode(a), equality.GetHashCode(b));
            Assert.False(equality.Equals(a, new Entity { EntityLabel = 8 }));
        }
    }
}
