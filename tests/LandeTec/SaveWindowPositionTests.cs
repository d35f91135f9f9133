/*
 * Saves a form's bounds under its Name, passes the saved positions through the XML string helpers
 * and checks that restoring puts them back.
 */
using System.Drawing;
using System.Windows.Forms;
using LandeTec;
using Xunit;

namespace LandeTecTests
{
   public class SaveWindowPositionTests
   {
      [Fact]
      public void RestoresASavedPositionAfterASettingsRoundTrip()
      {
         using (Form frm = new Form() { Name = "frmTest", StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(20, 30, 300, 200) })
         {
            TSaveWindowPosition Positions = new TSaveWindowPosition();
            Positions.SaveWindowPosition(frm);
            Positions = Utils.LoadXMLParamsFromString(Utils.SaveXMLParamsToString(Positions), new TSaveWindowPosition());

            frm.Bounds = new Rectangle(0, 0, 100, 100);
            Assert.True(Positions.RestoreWindowPosition(frm));
            Assert.Equal(new Rectangle(20, 30, 300, 200), frm.Bounds);

            // a position outside every screen comes back at the primary screen's origin
            frm.Bounds = new Rectangle(100000, 100000, 300, 200);
            // The off-screen bounds are saved first, so the restore below works from them; the
            // size survives and only the location is moved.
            Positions.SaveWindowPosition(frm);
            Assert.True(Positions.RestoreWindowPosition(frm));
            Assert.Equal(new Rectangle(Screen.PrimaryScreen.Bounds.Location, new Size(300, 200)), frm.Bounds);

            // A form whose Name was never saved is left alone and reports false.
            Assert.False(Positions.RestoreWindowPosition(new Form() { Name = "frmOther" }));
         }
      }
   }
}
