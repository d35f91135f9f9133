namespace LandeTec
{
   /// <summary>
   /// An error found while tokenizing or converting: severity, message and where it was found.
   /// </summary>
   public class TParseError
   {
      public int Severity;
      public string Message;
      public int Line;
      public int Column;

      public override string ToString()
      {
         return string.Format("({0},{1}): {2}", Line, Column, Message);
      }
   }
}
