using EldaNix;
using Xunit;

namespace EldaNixTests
{
    /// <summary>
    /// Dependence and visibility rules, evaluated through TVisibilityEval and TExprEval: a
    /// parameter name stands for its default scaled by its decimals, a define for its value.
    /// </summary>
    public class VisibilityEvalTests
    {
        [Fact]
        public void RulesResolveParametersAndDefines()
        {
            EldaNixData data = SampleProject.Load();
            // Set point 4.5 with one decimal reads 45, also where a comma is the decimal
            // separator; HAS_FAN is enabled, HAS_HEATER is not.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Assert.True(UsefulFunctions.IsValidForDependence(data, "Par_SetPoint > 40 && HAS_FAN"));
                Assert.False(UsefulFunctions.IsValidForDependence(data, "Par_SetPoint > 45 || HAS_HEATER"));
            }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
        }
    }
}
