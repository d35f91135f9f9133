/*
 * Builds text in which each line starts with three spaces per indent level. The indent is written
 * with the first non-empty Append after a line break, so several pieces on one line are indented
 * only once.
 */
using System;
using System.Text;

namespace LandeTec
{
   /// <summary>
   /// StringBuilder that starts every new line with the current indent (3 spaces a level).
   /// </summary>
   public class IndentedStringBuilder
   {
      protected StringBuilder sb = new StringBuilder();
      protected int Indent = 0;
      protected bool LineStart = true;

      public int Length => sb.Length;

      public void ChangeIndent(int Delta)
      {
         // Clamped at zero: indent 1 changed by -3 gives 0, not -2.
         Indent = Math.Max(0, Indent + Delta);
      }

      public void Append(string s)
      {
         if (string.IsNullOrEmpty(s))
            return;

         if (LineStart)
            sb.Append(' ', Indent * 3);
         LineStart = false;
         sb.Append(s);
      }

      public void AppendLine()
      {
         sb.AppendLine();
         LineStart = true;
      }

      public void AppendLine(string s)
      {
         Append(s);
         AppendLine();
      }

      public override string ToString()
      {
         return sb.ToString();
      }
   }
}
