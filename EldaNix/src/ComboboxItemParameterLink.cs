/*
 * Combo box entry pairing a Parameter with its display text, which ToString returns.
 */
using System.Windows.Forms;

namespace EldaNix
{
    public class ComboboxItemParameterLink
    {
        public string Text { get; set; }
        public Parameter Value { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
