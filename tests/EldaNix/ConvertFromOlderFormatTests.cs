using System.Collections.Generic;
using EldaNix;
using Xunit;

namespace EldaNixTests
{
    /// <summary>
    /// A project saved before 3.00 is brought to the V3 model when it is loaded.
    /// </summary>
    public class ConvertFromOlderFormatTests
    {
        [Fact]
        public void OlderProjectIsUpgradedOnLoad()
        {
            EldaNixData data = SampleProject.Load("Old.mcxs");
            // A second status variable group, with no variables; its old ID, 3, is the new ID
            // that "Doors" gets.
            data.StatusVarGroupList.Add(new MenuElement { MenuID = 3, Description = "Fans" });
            ConvertFromOlderFormat.CheckAndConvertMcxDataToV3(data);

            // The status variable group becomes a menu under a new "STV" menu of the root.
            MenuElement stv = data.MenuList.Find(m => m.Label == "STV");
            MenuElement group = data.MenuList.Find(m => m.Description == "Doors");
            Assert.Equal(1, stv.ParentID);
            Assert.Equal(stv.MenuID, group.ParentID);
            Assert.Equal("G01", group.Label);

            // The status variable joins ParamList under that group, with a valid name and an
            // enumeration range; the separate lists are gone.
            Parameter door = data.ParamList.Find(p => p.StatusVarSelected);
            Assert.Equal("StsDoor1", door.VariableName);
            Assert.Equal(group.MenuID, door.ParentID);
            Assert.Equal("1", door.Max);
            Assert.Equal(8, door.ParamID);
            Assert.Null(data.StatusVarList);

            // A read-only (RW 2) parameter becomes read/write, writable only with the unit off.
            Parameter setPoint = data.ParamList.Find(p => p.VariableName == "Par_SetPoint");
            Assert.Equal(0, setPoint.RW);
            Assert.False(setPoint.WritebleInOn);

            // The I/O types get their define, and EXV is always offered on the analog outputs.
            Assert.Equal("IOMNG_AI_NTC_10K", data.AvailableAITypeList[0].DefineName);
            Assert.Contains(data.AvailableAOTypeList, t => t.TypeCode == "EXV" && t.DefineName == "IOMNG_AO_EXV");

            // A 3.00 project is not migrated again.
            EldaNixData current = SampleProject.Load();
            ConvertFromOlderFormat.CheckAndConvertMcxDataToV3(current);
            Assert.NotNull(current.StatusVarList);
            Assert.DoesNotContain(current.MenuList, m => m.Label == "STV" && m.MenuID > 3);
        }
    }
}
