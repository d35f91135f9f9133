using System.Collections.Generic;
using EldaNix;
using EldaNix.OEMTool.Utilities;
using Xunit;

namespace EldaNixTests
{
    /// <summary>
    /// The controller's register list (TAppModelTemplate) that backup, Copy To Controller and the
    /// online reads are built on.
    /// </summary>
    public class AppModelTests
    {
        [Fact]
        public void BackupListHasEachRegisterOnceWithOneRegisterPerPin()
        {
            EldaNixData data = SampleProject.Load();
            List<int> addresses = new List<int>();
            foreach (Parameter p in ParameterListGenerator.GenerateParameterListWithoutStatusParam(data, false)._paramList)
            {
                Assert.DoesNotContain(p.ModbusIndex, addresses);
                addresses.Add(p.ModbusIndex);
            }
            // DIConfigFn is an array over the two DI pins; the status variable and the parameter
            // whose define is off are not written.
            Assert.Equal(new List<int> { 3001, 3002, 3003, 2001, 2002 }, addresses);

            int pin = 0;
            List<Parameter> io = ParameterListGenerator.GenerateIOParameterList(data, UtilityIOParam.IOConfigParamString);
            Assert.NotNull(UtilityParam.FindIOParamAndIndex(io, io[1], ref pin));
            Assert.Equal(1, pin);
        }
    }
}
