/*
 * Checks the static helpers for dotted codes: building, joining, splitting and counting on, and
 * refusing null or empty input with ArgumentNullException.
 */
using IxvoLio.Abp.Platform.SysCodes;

namespace IxvoLio.Abp.Platform.Tests
{
    public class SysCodeTests
    {
        [Fact]
        public void Dotted_codes_are_built_split_and_counted_on()
        {
            // Each number is padded to three digits, 1000 keeps all four of its digits, and no
            // numbers gives null.
            Assert.Equal("001.012.1000", SysCode.CreateCode(1, 12, 1000));
            Assert.Null(SysCode.CreateCode());

            Assert.Equal("001.002", SysCode.AppendCode("001", "002"));
            Assert.Equal("002", SysCode.AppendCode(null, "002"));

            Assert.Equal("002.003", SysCode.GetRelativeCode("001.002.003", "001"));
            // An empty parent code leaves the whole code, and a code equal to its parent has no
            // relative part, so it gives null.
            Assert.Equal("001.002", SysCode.GetRelativeCode("001.002", ""));
            Assert.Null(SysCode.GetRelativeCode("001", "001"));

            // Only the last unit is incremented, and it keeps its padding: 009 becomes 010.
            Assert.Equal("001.010", SysCode.CalculateNextCode("001.009"));
            Assert.Equal("002", SysCode.CalculateNextCode("001"));

            Assert.Equal("009", SysCode.GetLastUnitCode("001.009"));

            Assert.Equal("001.002", SysCode.GetParentCode("001.002.003"));
            Assert.Null(SysCode.GetParentCode("001"));
        }

        [Fact]
        public void Null_or_empty_codes_are_refused()
        {
            // Empty strings are refused the same way as null.
            Assert.Throws<ArgumentNullException>(() => SysCode.AppendCode("001", ""));
            Assert.Throws<ArgumentNullException>(() => SysCode.GetRelativeCode(null, "001"));
            Assert.Throws<ArgumentNullException>(() => SysCode.CalculateNextCode(""));
            Assert.Throws<ArgumentNullException>(() => SysCode.GetLastUnitCode(null));
            Assert.Throws<ArgumentNullException>(() => SysCode.GetParentCode(""));
        }
    }
}
