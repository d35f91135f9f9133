using System.Drawing;
using System.Windows.Forms;

namespace TColorTheme
{
    /// <summary>
    /// Colours and fonts of the grids and the menu tree. The OEM front-end changes some of them
    /// at start (frmOemToolExtras.InitMainForm), so they are settable; the styles are never null.
    /// </summary>
    public static class ColorTheme
    {
        public static Color GridBackColor = SystemColors.AppWorkspace;
        public static Color TreeMenuBackColor = Color.WhiteSmoke;
        public static Color IOConfigRow = Color.White;
        public static Color IOConfigRowExp = Color.LightYellow;
        public static Color IOInvalidType = Color.LightCoral;
        /// <summary>
        /// Empty: read-only cells keep their colour.
        /// </summary>
        public static Color ReadOnlyCellColor = Color.Empty;
        public static Color SelectedParamRowColor = Color.LightSteelBlue;
        public static Color SelectedParamGroupRowColor = Color.Lavender;
        public static Color TreeMenuActiveItemColor = SystemColors.WindowText;
        public static Color TreeMenuDisabledItemColor = SystemColors.GrayText;
        public static Color HasAlarm = Color.Red;

        /// <summary>
        /// One Font object is created at start and shared by every tree, so no single user may
        /// dispose of it.
        /// </summary>
        public static Font TreeMenuFont = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
        public static Font TreeParamFont = SystemFonts.DefaultFont;

        /// <summary>
        /// Each style is a shared instance: changing one property recolours every cell that uses
        /// it. Clone a style before altering it for one cell.
        /// </summary>
        public static DataGridViewCellStyle NormalParamStyle = NewStyle(SystemColors.Window, SystemColors.WindowText);
        public static DataGridViewCellStyle DisabledParamStyle = NewStyle(SystemColors.Window, SystemColors.GrayText);
        public static DataGridViewCellStyle DisabledIOFnStyle = NewStyle(SystemColors.Window, SystemColors.GrayText);
        public static DataGridViewCellStyle ParamGridMenuRowStyle = NewStyle(Color.Gainsboro, SystemColors.WindowText);

        /// <summary>
        /// All styles share the default font and the system selection colours, so only the back and
        /// fore colours tell them apart.
        /// </summary>
        private static DataGridViewCellStyle NewStyle(Color back, Color fore)
        {
            DataGridViewCellStyle style = new DataGridViewCellStyle();
            style.BackColor = back;
            style.ForeColor = fore;
            style.Font = SystemFonts.DefaultFont;
            style.SelectionBackColor = SystemColors.Highlight;
            style.SelectionForeColor = SystemColors.HighlightText;
            return style;
        }
    }
}
