/*
 * Remembers where each form was on screen, one entry per form name and monitor layout, as strings
 * in DisplayPosition. SetForm restores a form right away and hooks its FormClosing so its position
 * is saved when it closes. While any form is registered, a display-settings change re-applies the
 * entries for the new layout. The save, restore, screen-check and screen-tag methods are virtual
 * so a subclass can change the storage or the layout key.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;


namespace LandeTec
{
    public class TSaveWindowPosition_v0
    {
        /// <summary>
        /// Each entry is the form name, a colon and the screen tag, then state, left, top, width
        /// and height, all comma-separated.
        /// </summary>
        public List<string> DisplayPosition = new List<string>();

        private List<Form> MonitoredForms = new List<Form>();
        private string CurrentScreenTag;


        protected TSaveWindowPosition_v0()
        {
        }


        public virtual void SetForm( Form frm )
        {
            // Registering the same form twice is ignored, so it is hooked and restored only once.
            if (MonitoredForms.Contains( frm )) return;
            CurrentScreenTag = GetScreenTag();
            MonitoredForms.Add( frm );
            RestoreWindowPosition( frm );
            frm.FormClosing += new FormClosingEventHandler( frm_FormClosing );
            // The system event is subscribed with the first form and removed with the last, in
            // frm_FormClosing.
            if (MonitoredForms.Count == 1)
            {
                SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
            }
        }

        public virtual void SaveWindowPosition( Form frm )
        {
            string res = frm.Name + ":" + GetScreenTag();
            int realid = GetWindowPositionId( res );
            FormWindowState state = frm.WindowState;
            frm.SuspendLayout();
            if (state != FormWindowState.Normal)
            {
                frm.WindowState = FormWindowState.Normal;
            }
            if (state == FormWindowState.Minimized)
            {
                // Minimized is stored as Normal so a form closed while minimized reopens visible.
                res += "," + ((int)FormWindowState.Normal).ToString();
            }
            else
            {
                res += "," + ((int)state).ToString();
            }
            res += "," + frm.Left.ToString() + "," + frm.Top.ToString() + "," + frm.Width.ToString() + "," + frm.Height.ToString();
            frm.WindowState = state;
            frm.ResumeLayout();

            // Replaces an existing entry for this form and layout rather than adding a duplicate.
            if (realid < 0) DisplayPosition.Add( res );
            else DisplayPosition[realid] = res;
        }

        public virtual bool RestoreWindowPosition( Form frm )
        {
            string res = frm.Name + ":" + GetScreenTag();
            int realid = GetWindowPositionId( res );
            if (realid >= 0)
            {
                try
                {
                    // input[0] is the key, input[1] the window state and input[2] to input[5]
                    // left, top, width and height; a malformed entry throws and the catch ignores
                    // it.
                    string[] input = DisplayPosition[realid].Split( ',' );
                    Rectangle Pos = new Rectangle( Int32.Parse( input[2] ), Int32.Parse( input[3] ),
                                                   Int32.Parse( input[4] ), Int32.Parse( input[5] ) );
                    FormWindowState state = (FormWindowState)Int32.Parse( input[1] );
                    if (state != FormWindowState.Maximized)
                    {
                        ValidateScreenPosition( ref Pos );
                    }
                    frm.SuspendLayout();
                    frm.Bounds = Pos;
                    frm.WindowState = state;
                    frm.ResumeLayout();
                }
                catch
                {
                    // Uh-oh..
                }
                return true;
            }
            return false;
        }

        protected virtual void ValidateScreenPosition( ref Rectangle Pos )
        {
            bool fitsX;
            bool fitsY;

            // The rectangle must fit wholly inside one screen; a window spanning two monitors
            // counts as off-screen.
            foreach (Screen sc in Screen.AllScreens)
            {
                fitsX = (Pos.X >= sc.Bounds.X) && ((Pos.X + Pos.Width) <= (sc.Bounds.X + sc.Bounds.Width));
                fitsY = (Pos.Y >= sc.Bounds.Y) && ((Pos.Y + Pos.Height) <= (sc.Bounds.Y + sc.Bounds.Height));
                if (fitsX && fitsY)
                {
                    return;
                }
            }
            //finally
            Pos.X = Screen.PrimaryScreen.Bounds.X;
            Pos.Y = Screen.PrimaryScreen.Bounds.Y;
        }

        private int GetWindowPositionId( string res )
        {
            // The trailing comma makes the key match exactly, e.g. "Main:P1920x1080+," does not
            // match an entry saved under "Main:P1920x1080+1280x1024+".
            res += ",";
            for (int i = 0; i < DisplayPosition.Count; i++)
            {
                if (DisplayPosition[i].StartsWith( res )) return i;
            }
            return -1;
        }

        /// <summary>
        /// Lists every screen as width x height followed by '+', with 'P' before the primary one,
        /// in Screen.AllScreens order; e.g. a 1920x1080 primary and a 1280x1024 second screen give
        /// "P1920x1080+1280x1024+".
        /// </summary>
        protected virtual string GetScreenTag()
        {
            string res = "";

            foreach (Screen s in Screen.AllScreens)
            {
                if (s.Primary) res += "P";
                res += s.Bounds.Width.ToString() + "x" + s.Bounds.Height.ToString() + "+";
            }
            return res;
        }

        /// <summary>
        /// Adds up widths and heights independently, so two side-by-side 1920x1080 screens give
        /// 3840x2160.
        /// </summary>
        private Size GetTotalScreensDimension()
        {
            Size res = new Size();

            foreach (Screen s in Screen.AllScreens)
            {
                res.Width += s.Bounds.Width;
                res.Height += s.Bounds.Height;
            }
            return res;
        }



        /// <summary>
        /// Runs after the monitor layout changes; each form moves to what was saved for the new
        /// tag, and forms with no entry for it stay where they are.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged( object sender, EventArgs e )
        {
            foreach (var frm in MonitoredForms)
            {
                RestoreWindowPosition( frm );
            }
            CurrentScreenTag = GetScreenTag();
        }

        private void frm_FormClosing( object sender, FormClosingEventArgs e )
        {
            Form frm = null;
            if (sender is Form)
            {
                frm = (Form)sender;
                // Saved before the form is removed from the list, so its final position is
                // recorded even when it is the last one.
                SaveWindowPosition( frm );
                if (MonitoredForms.Contains( frm ))
                {
                    MonitoredForms.Remove( frm );
                    if (MonitoredForms.Count <= 0)
                    {
                        SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Serializers that honour the ShouldSerialize naming pattern leave DisplayPosition out
        /// when it is null or empty.
        /// </summary>
        public bool ShouldSerializeDisplayPosition()
        {
            return DisplayPosition != null && DisplayPosition.Count > 0;
        }
    }
}
