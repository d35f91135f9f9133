/*
 * Round-trips one TConfig through JSerializer and TXmlSerializer and checks every field with
 * AssertSample. The fields hold a string with quotes, newline, backslash and a non-ASCII letter, a
 * negative int, 2^40, a tiny negative double, a char, an enum, a UTC date, a list of objects and a
 * dictionary. Further tests cover top-level arrays, ulong, a byte-based enum, dictionaries keyed
 * by long and by enum, object and object[] fields, nested dictionaries, and values equal to a
 * type's default. They also check that a malformed JSON text returns the very Default instance
 * passed in, and how ISO 8601 offsets are signed.
 */
using System;
using System.Collections.Generic;
using LandeTec;
using Xunit;

namespace LandeTecTests
{
   public class SerializerTests
   {
      public enum TColor { Red, Green, Blue }
      /// <summary>
      /// byte as the underlying type, unlike TColor, which is int.
      /// </summary>
      public enum TSmall : byte { A, B, C }

      public class TItem
      {
         public string Name;
         public int Value;
      }

      public class TConfig
      {
         /// <summary>
         /// These initializers differ from the type defaults, so XmlKeepsValuesEqualToTypeDefaults
         /// can tell whether "", 0 and false were really read back or whether the initializers
         /// survived.
         /// </summary>
         public string Text = "def";
         public int Level = 5;
         public bool Flag = true;
         public long Big;
         public double Ratio;
         public char Sep;
         public TColor Color;
         public DateTime When;
         public List<TItem> Items = new List<TItem>();
         public Dictionary<string, int> Counters = new Dictionary<string, int>();
         /// <summary>
         /// Null in Sample; only XmlArraysAndGenericTypes fills Nested, Any and Arr.
         /// </summary>
         public Dictionary<string, Dictionary<string, int>> Nested;
         public object Any;
         public object[] Arr;
      }

      static TConfig Sample()
      {
         TConfig c = new TConfig();
         c.Text = "a \"quoted\"\nline \\ ü";
         c.Level = -42;
         c.Flag = true;
         // 2^40 = 1099511627776, past the range of int.
         c.Big = 1L << 40;
         c.Ratio = -1.25e-30;
         c.Sep = ';';
         c.Color = TColor.Blue;
         // UTC, so the round trip can be checked as one instant whatever the local zone.
         c.When = new DateTime(2021, 3, 4, 5, 6, 7, DateTimeKind.Utc);
         c.Items.Add(new TItem() { Name = "x", Value = 1 });
         c.Items.Add(new TItem() { Name = "y", Value = -2 });
         c.Counters["k1"] = 10;
         return c;
      }

      static void AssertSample(TConfig c)
      {
         Assert.Equal("a \"quoted\"\nline \\ ü", c.Text);
         Assert.Equal(-42, c.Level);
         Assert.Equal(1L << 40, c.Big);
         Assert.Equal(-1.25e-30, c.Ratio);
         Assert.Equal(';', c.Sep);
         Assert.Equal(TColor.Blue, c.Color);
         // The loaded value is converted to UTC before the compare. DateTime equality ignores
         // Kind, so the expected value needs no kind.
         Assert.Equal(new DateTime(2021, 3, 4, 5, 6, 7), c.When.ToUniversalTime());
         Assert.Equal(2, c.Items.Count);
         Assert.Equal("y", c.Items[1].Name);
         Assert.Equal(-2, c.Items[1].Value);
         Assert.Equal(10, c.Counters["k1"]);
      }

      [Fact]
      public void JsonRoundTrip()
      {
         JSerializer ser = new JSerializer() { AddListIndex = true };
         string cJson = ser.SaveParamsToString(Sample());
         // With AddListIndex each list item gets an index comment, so the loader must skip
         // comments in the JSON.
         Assert.Contains("/*   1 */", cJson);
         AssertSample(JSerializer.LoadJsonParamsFromString(cJson, new TConfig()));
         // A top-level array is read into long[], with an empty array giving the target type.
         Assert.Equal(new long[] { -1, -2 }, JSerializer.LoadJsonParamsFromString("[-1, -2]", new long[0]));
         // a null item, an escaped char and a ulong past long come back as written
         Assert.Equal(new List<string> { "a", null, "b" }, JSerializer.LoadJsonParamsFromString("[\"a\", null, \"b\"]", new List<string>()));
         Assert.Equal('"', JSerializer.LoadJsonParamsFromString(JSerializer.SaveJsonParamsToString('"'), 'x'));
         // ulong.MaxValue = 18446744073709551615, one more than twice long.MaxValue, so it can't
         // pass through long.
         Assert.Equal(ulong.MaxValue, JSerializer.LoadJsonParamsFromString(JSerializer.SaveJsonParamsToString(ulong.MaxValue), 0UL));
         // dictionaries keyed by long and by enum
         Dictionary<long, TColor> byLong = new Dictionary<long, TColor>() { { 1L << 40, TColor.Green } };
         // JSON object keys are strings, so the long and enum keys must be converted back on load.
         Assert.Equal(byLong, JSerializer.LoadJsonParamsFromString(JSerializer.SaveJsonParamsToString(byLong), new Dictionary<long, TColor>()));
         Dictionary<TColor, int> byColor = new Dictionary<TColor, int>() { { TColor.Blue, 3 } };
         Assert.Equal(byColor, JSerializer.LoadJsonParamsFromString(JSerializer.SaveJsonParamsToString(byColor), new Dictionary<TColor, int>()));

         // any tokenizer error gives the Default, with the error kept
         TConfig Default = new TConfig();
         JSerializer bad = new JSerializer();
         // Assert.Same: the instance passed in is returned, not a copy, and the errors stay
         // readable through GetErrors.
         Assert.Same(Default, bad.LoadFromString("{ \"Text\": \"open", Default));
         Assert.NotEmpty(bad.GetErrors());
         // The closing brace comes where "]" is expected.
         Assert.Same(Default, JSerializer.LoadJsonParamsFromString("{ \"Items\": [ 1, 2 }", Default));
      }

      [Fact]
      public void XmlRoundTrip()
      {
         string cXml = TXmlSerializer.SaveXMLParamsToString(Sample());
         AssertSample(TXmlSerializer.LoadXMLParamsFromString(cXml, new TConfig()));
      }

      [Fact]
      public void XmlKeepsValuesEqualToTypeDefaults()
      {
         TConfig c = new TConfig() { Text = "", Level = 0, Flag = false };
         TConfig r = TXmlSerializer.LoadXMLParamsFromString(TXmlSerializer.SaveXMLParamsToString(c), new TConfig());
         Assert.Equal("", r.Text);
         Assert.Equal(0, r.Level);
         Assert.False(r.Flag);
      }

      [Fact]
      public void XmlArraysAndGenericTypes()
      {
         TConfig c = new TConfig();
         c.Arr = new string[] { "a", "b" };
         c.Any = new int[] { 3, 4 };
         c.Nested = new Dictionary<string, Dictionary<string, int>>() { { "n", new Dictionary<string, int>() { { "k", 7 } } } };
         TConfig r = TXmlSerializer.LoadXMLParamsFromString(TXmlSerializer.SaveXMLParamsToString(c), new TConfig());
         // Arr is object[], and its items come back as the strings written.
         Assert.Equal(new object[] { "a", "b" }, r.Arr);
         // Any is declared object, yet it comes back as int[], so the written XML keeps the
         // runtime type.
         Assert.Equal(new int[] { 3, 4 }, r.Any);
         Assert.Equal(7, r.Nested["n"]["k"]);

         Assert.Equal(new int[] { 1, 2 }, TXmlSerializer.LoadXMLParamsFromString(TXmlSerializer.SaveXMLParamsToString(new int[] { 1, 2 }), new int[0]));
         // a ulong, a byte enum, and dictionaries keyed by long and by enum
         Assert.Equal(ulong.MaxValue, TXmlSerializer.LoadXMLParamsFromString(TXmlSerializer.SaveXMLParamsToString(ulong.MaxValue), 0UL));
         Assert.Equal(TSmall.C, TXmlSerializer.LoadXMLParamsFromString(TXmlSerializer.SaveXMLParamsToString(TSmall.C), TSmall.A));
         Dictionary<long, TColor> byLong = new Dictionary<long, TColor>() { { 1L << 40, TColor.Green } };
         Assert.Equal(byLong, TXmlSerializer.LoadXMLParamsFromString(TXmlSerializer.SaveXMLParamsToString(byLong), new Dictionary<long, TColor>()));
         Dictionary<TColor, int> byColor = new Dictionary<TColor, int>() { { TColor.Blue, 3 } };
         Assert.Equal(byColor, TXmlSerializer.LoadXMLParamsFromString(TXmlSerializer.SaveXMLParamsToString(byColor), new Dictionary<TColor, int>()));
      }

      [Fact]
      public void Iso8601KeepsTheOffsetSign()
      {
         DateTime d = new DateTime(2020, 1, 2, 10, 0, 0);
         // The offset is in minutes and is appended, not applied, so the time stays 10:00:00. -30
         // gives "-00:30", with the sign kept even though the hours are zero; -90 gives "-01:30"
         // and 345 gives "+05:45".
         Assert.EndsWith("T10:00:00-00:30", JSerializer.DateTimeToISO8601(d, -30));
         Assert.EndsWith("T10:00:00-01:30", JSerializer.DateTimeToISO8601(d, -90));
         Assert.EndsWith("T10:00:00+05:45", JSerializer.DateTimeToISO8601(d, 345));
      }
   }
}
