/*
 * Checks how PcData decides whether a machine is still the same one. CompareTo accepts four
 * matching components out of five and records the matching ones in NotChangedComponent.
 * CompareToReactivation needs only three of five to match.
 */
using SelnoRia.Activation;
using Xunit;

namespace Einvoice.Tests.Activation
{
    public class MachineTests
    {
        [Fact]
        public void FourOfFiveComponentsKeepTheMachine()
        {
            var pc = Codes.HashedPc();

            // Only the disk differs, so four components match and the machine is kept.
            Assert.True(pc.CompareTo(Codes.Hash("system"), Codes.Hash("cpu"), Codes.Hash("board"), Codes.Hash("bios"), Codes.Hash("new disk"), true));
            Assert.Equal(NotChangedComponents.System | NotChangedComponents.Processor | NotChangedComponents.Motherboard | NotChangedComponents.Bios, pc.NotChangedComponent);

            var other = Codes.HashedPc();
            // System and disk differ, leaving three matches: the comparison fails, yet
            // NotChangedComponent still lists the three that matched.
            Assert.False(other.CompareTo(Codes.Hash("new system"), Codes.Hash("cpu"), Codes.Hash("board"), Codes.Hash("bios"), Codes.Hash("new disk"), true));
            Assert.Equal(NotChangedComponents.Processor | NotChangedComponents.Motherboard | NotChangedComponents.Bios, other.NotChangedComponent);
        }

        [Fact]
        public void ReactivationNeedsThreeOfFive()
        {
            var pc = new PcData("system", "cpu", "board", "bios", "hdd", false);

            Assert.True(pc.CompareToReactivation("system", "new cpu", "board", "bios", "new hdd", false));
            // A fresh instance is used so the flags left by the first call cannot influence it;
            // with only two matches, reactivation fails.
            Assert.False(new PcData("system", "cpu", "board", "bios", "hdd", false).CompareToReactivation("system", "new cpu", "new board", "bios", "new hdd", false));
            Assert.True(pc.CompareTo(new PcData("system", "cpu", "board", "bios", "new hdd", false)));
            // All minus Hdd is the same set as the four flags listed explicitly in the previous
            // test.
            Assert.Equal(NotChangedComponents.All & ~NotChangedComponents.Hdd, pc.NotChangedComponent);
        }
    }
}
