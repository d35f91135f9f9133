/*
 * Checks the wildcard name matcher and the IPv4 mask helpers by comparing calls on fixed inputs
 * with their expected results.
 */
using System.Net;
using LandeTec;
using Xunit;

namespace LandeTecTests
{
   public class PatternAndIPv4Tests
   {
      [Fact]
      public void SimplePatternsMatchWholeNames()
      {
         // '?' takes exactly one character and '*' any run, here "_1.05"; the pattern must cover
         // the whole name, so the trailing "x" on the next line fails.
         Assert.True(TSimpleRegExpr.MatchPattern("MCX08M_1.05.cpf", "MCX??M*.cpf"));
         Assert.False(TSimpleRegExpr.MatchPattern("MCX08M_1.05.cpfx", "MCX??M*.cpf"));
         Assert.False(TSimpleRegExpr.MatchPattern("mcx08m.cpf", "MCX*.cpf"));
         // Matching is case-sensitive unless the third argument is false.
         Assert.True(TSimpleRegExpr.MatchPattern("mcx08m.cpf", "MCX*.cpf", false));
         Assert.False(TSimpleRegExpr.MatchPattern("a+b", "a.b"));
         Assert.True(TSimpleRegExpr.MatchPattern(null, "*"));
         Assert.True(TSimpleRegExpr.MatchPattern("Prüfung_1.05.cpf", "Prüf*.cpf"));
      }

      [Fact]
      public void IPv4MasksAndNetworks()
      {
         Assert.Equal(24, TIPv4Utils.GetIPv4PrefixLen(IPAddress.Parse("255.255.255.0")));
         Assert.Equal(0, TIPv4Utils.GetIPv4PrefixLen(IPAddress.Parse("0.0.0.0")));
         Assert.Equal(IPAddress.Parse("255.255.240.0"), TIPv4Utils.GetIPv4NetMask(20));
         Assert.Equal(IPAddress.Parse("255.255.255.255"), TIPv4Utils.GetIPv4NetMask(32));
         Assert.Equal(IPAddress.Parse("192.168.16.0"), TIPv4Utils.GetIPv4Network(IPAddress.Parse("192.168.17.10"), 20));
         Assert.Equal(IPAddress.Parse("10.1.0.0"), TIPv4Utils.GetIPv4Network(IPAddress.Parse("10.1.2.3"), IPAddress.Parse("255.255.0.0")));
      }
   }
}
