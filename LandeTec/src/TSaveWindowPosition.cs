/*
 * Keeps each form's window bounds and state in a typed list, one entry per form name and monitor
 * layout, in place of the comma-separated strings of its base class. Saving a form clears the base
 * string list, so settings move to the typed list on their first save. Restoring looks in the
 * typed list first and falls back to the base strings. Splitter positions are held as fractions of
 * the parent size so they scale with the window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;


namespace LandeTec
{
    public class TSaveWindowPosition : TSaveWindowPosition_v0
    {
        /// <summary>
        /// Entries are found by Name, which is the form name, a colon and the screen tag.
        /// </summary>
        public List<TSaveFormPos> SavedFormPositions = new List<TSaveFormPos>();

        public class TSaveFormPos
        {
            public string Name;
            public int WindowState;
            public Point Location;
            public Size Size;
            /// <summary>
            /// Null when the form has no SplitContainer, since SaveSplitterPosition returns null
            /// for an empty list; RestoreSplitters then does nothing.
            /// </summary>
            public List<TSaveSplitterPos> Splitters;

            public override string ToString()
            {
                return Name;
            }
        }

        public class TSaveSplitterPos
        {
            public string Name;
            /// <summary>
            /// SplitterDistance divided by the parent's width for a vertical splitter or height for
            /// a horizontal one; left at 0 when that size was 0.
            /// </summary>
            public double SplitterDistancePerc;

            public override string ToString()
            {
                return Name;
            }
        }

        public override void SaveWindowPosition( Form frm )
        {
            // Clearing the string list here means the base fallback in RestoreWindowPosition no
            // longer applies once any form has been saved in the typed form.
            DisplayPosition.Clear();
            string res = frm.Name + ":" + GetScreenTag();
            TSaveFormPos sav = SavedFormPositions.Find( x => x.Name == res );
            if (sav == null)
            {
                sav = new TSaveFormPos();
                sav.Name = res;
                SavedFormPositions.Add( sav );
            }

            FormWindowState state = frm.WindowState;
            frm.SuspendLayout();
            // Switching to Normal makes Location and Size report the restore bounds instead of the
            // maximized or minimized ones; the state is put back afterwards.
            if (state != FormWindowState.Normal)
            {
                frm.WindowState = FormWindowState.Normal;
            }

            // A minimized form is stored as Normal so it reopens visible.
            if (state == FormWindowState.Minimized)
            {
                sav.WindowState = (int)FormWindowState.Normal;
            }
            else
            {
                sav.WindowState = (int)state;
            }

            sav.Location = frm.Location;
            sav.Size = frm.Size;
            frm.WindowState = state;
            frm.ResumeLayout();
        }

        public override bool RestoreWindowPosition( Form frm )
        {
            string res = frm.Name + ":" + GetScreenTag();
            TSaveFormPos sav = SavedFormPositions.Find( x => x.Name == res );
            // With no typed entry, the old string entries are tried, giving false when there are
            // none.
            if (sav == null) return DisplayPosition != null && base.RestoreWindowPosition( frm );

            try
            {
                Rectangle Pos = new Rectangle( sav.Location, sav.Size );
                FormWindowState state = (FormWindowState)sav.WindowState;
                // Maximized forms skip the on-screen check; the stored bounds are only their
                // restore size.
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
            // True once an entry was found, even if applying it threw.
            return true;
        }


        protected virtual List<TSaveSplitterPos> SaveSplitterPosition( Form frm )
        {
            List<SplitContainer> lstSP = new List<SplitContainer>();
            CollectAllSplitContainers( frm, lstSP );
            List<TSaveSplitterPos> lstRes = new List<TSaveSplitterPos>();
            foreach (var sp in lstSP)
            {
                TSaveSplitterPos res = new TSaveSplitterPos();
                res.Name = sp.Name;
                if (sp.Orientation == Orientation.Vertical)
                {
                    if (sp.Parent.Width > 0)
                    {
                        // E.g. a vertical splitter at 300 in a parent 1200 wide is stored as 0.25.
                        res.SplitterDistancePerc = (double)sp.SplitterDistance / (double)sp.Parent.Width;
                    }
                }
                else
                {
                    if (sp.Parent.Height > 0)
                    {
                        res.SplitterDistancePerc = (double)sp.SplitterDistance / (double)sp.Parent.Height;
                    }
                }
                lstRes.Add( res );
            }
            if (lstRes.Count > 0) return lstRes;
            return null;
        }

        private void RestoreSplitters( Form frm, TSaveFormPos sav )
        {
            if (sav.Splitters == null) return;
            List<SplitContainer> lstSP = new List<SplitContainer>();
            CollectAllSplitContainers( frm, lstSP );
            foreach (var sp in lstSP)
            {
                // Splitters are matched by control name, so a name shared by several containers
                // takes the first saved entry with that name.
                TSaveSplitterPos spres = sav.Splitters.Find( x => x.Name == sp.Name );
                if (spres != null)
                {
                    if (sp.Orientation == Orientation.Vertical)
                    {
                        if (sp.Parent.Width > 0)
                        {
                            // Scales the saved fraction to the current parent, e.g. 0.25 in a
                            // parent 1600 wide gives 400.
                            sp.SplitterDistance = (int)Math.Round( spres.SplitterDistancePerc * sp.Parent.Width );
                        }
                    }
                    else
                    {
                        if (sp.Parent.Height > 0)
                        {
                            sp.SplitterDistance = (int)Math.Round( spres.SplitterDistancePerc * sp.Parent.Height );
                        }
                    }
                }
            }
        }


        protected void CollectAllSplitContainers( Control frm, List<SplitContainer> lst )
        {
            // Depth-first over all child controls, so split containers nested inside panels or
            // other containers are found too, each listed before its own descendants.
            foreach (Control ctl in frm.Controls)
            {
                if (ctl is SplitContainer) lst.Add( (SplitContainer)ctl );
                CollectAllSplitContainers( ctl, lst );
            }
        }

    }
}
