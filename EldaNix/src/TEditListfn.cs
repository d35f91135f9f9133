/*
 * Adapters that move items between a DataGridView row and a domain object for a list editor. One
 * base class has do-nothing defaults, and four subclasses handle measurement units, EDF group
 * names, languages and enumeration items. A caller uses CreateNewItem for a new row and
 * LoadDataInRow to fill a row from an object. LoadDataFromRow reads a row back, given the previous
 * object or null, and RemovedItem runs after a row is deleted. Renamed units and group names are
 * pushed to the matching parameters in mcxData.ParamList, so mcxData must be assigned before those
 * paths run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EldaNix
{
    public class TEditListFn
    {
        /// <summary>
        /// Shared data set that subclasses read ParamList and LanguageList from; it is not assigned
        /// in this class.
        /// </summary>
        public EldaNixData mcxData;

        /// <summary>
        /// Default returns null; the default LoadDataFromRow hands back the object unchanged.
        /// </summary>
        public virtual object CreateNewItem(DataGridView grd)
        { return null; }
        public virtual object LoadDataFromRow(DataGridViewRow row, object o)
        { return o; }
        public virtual void RemovedItem(DataGridView grd) { }
        public virtual void LoadDataInRow(DataGridViewRow row, object x) { }
        public virtual void CellBeginEdit(DataGridView grd, DataGridViewCellCancelEventArgs e) { }

    }

    public class TEditListFnMUnit : TEditListFn
    {
       
        // External function interface
        public override object CreateNewItem(DataGridView grd)
        {
            MeasurementUnit mu = new MeasurementUnit();
            // The index equals the current row count, so with 3 rows the new unit gets Index 3,
            // Name "UNITS_3" and Descr "UNIT #3".
            mu.Index = grd.RowCount;
            mu.Name = "UNITS_" + mu.Index.ToString();
            mu.Descr = "UNIT #" + mu.Index.ToString();
            return mu;
        }

        public override object LoadDataFromRow(DataGridViewRow row, object o)
        {
            // Cell layout: 0 is the index, 1 the description, 2 the name; a null o means a row
            // with no backing object, so a fresh unit is built.
            MeasurementUnit u = (MeasurementUnit)o;
            if (o == null) u = new MeasurementUnit();
            // Description of the unit
            string descr = (string)row.Cells[1].Value;
            if (o != null)
            {
                // Rename any parameter that uses this definition
                string oldunit = ((MeasurementUnit)o).Descr;
                // Parameters refer to a unit by its description text, so a changed description is
                // copied to every parameter whose Unit matched the old one; a blank old or new
                // description skips this.
                if (oldunit != null && oldunit != "" && descr != null && descr != "")
                    foreach (Parameter par in mcxData.ParamList)
                        if (par.Unit == oldunit) par.Unit = descr;
            }
            u.Index = (int)row.Cells[0].Value;
            u.Name = (string)row.Cells[2].Value;
            u.Descr = descr;
            // A nameless row yields null, but any parameter renaming above has already happened.
            if (u.Name == null || u.Name == "") return null;
            return u;
        }

        public override void LoadDataInRow(DataGridViewRow row, object o)
        {
            MeasurementUnit u = (MeasurementUnit)o;
            row.Cells[0].Value = u.Index;
            row.Cells[2].Value = u.Name;
            row.Cells[1].Value = u.Descr;
        }

    
        public override void RemovedItem(DataGridView grd)
        {
            // Re-assign indexes to elements to reflect new index (0,1,2...)
            for (int i = 0; i < grd.RowCount; i++)
            {
                // Cell 0 becomes the row position, so deleting the middle of rows 0, 1, 2 leaves
                // 0, 1.
                grd.Rows[i].Cells[0].Value = i;
            }
        }
   }

    public class TEditListFnEDFGroups : TEditListFn
    {

        // External function interface
        public override object CreateNewItem(DataGridView grd)
        {
            // With 2 existing rows this gives "Group #2".
            return "Group #" + grd.RowCount.ToString();
        }

        public override object LoadDataFromRow(DataGridViewRow row, object o)
        {
            // Cell 4 is the enabled flag and cell 1 the name; a disabled group is stored in
            // parentheses, so "Audio" unchecked becomes "(Audio)", while "(Audio)" is kept as is.
            bool isenable = (bool)row.Cells[4].Value;
            string gname = (string)row.Cells[1].Value;
            if (!isenable && !string.IsNullOrEmpty(gname))
            {
                if (!gname.StartsWith("(") || !gname.EndsWith(")"))
                    gname = "(" + gname + ")";
            }
            // If name of the group changes, rename any parameter that uses this name in 
            // the group string, be it active or disabled (xxxxx)
            if (o != null)
            {
                // The old value includes any parentheses, so simply toggling the enabled flag also
                // rewrites parameters from "Audio" to "(Audio)".
                string oldgname = (string)o;
                if (oldgname != null && oldgname != "" && gname != null && gname != "")
                    foreach (Parameter par in mcxData.ParamList)
                        if (par.EDFGroup == oldgname)
                            par.EDFGroup = gname;
            }
            return gname;
        }


        public override void LoadDataInRow(DataGridViewRow row, object o)
        {
            string gname = (string)o;
            // Reverses the stored form by stripping the parentheses and unchecking the flag; the
            // length test needs at least two inner characters, so "(A)" is shown enabled with its
            // parentheses kept.
            if (gname.StartsWith("(") && gname.EndsWith(")") && gname.Length > 3)
            {
                gname = gname.Substring(1, gname.Length - 2);
                row.Cells[4].Value = false;
            }
            else
                row.Cells[4].Value = true;
            row.Cells[1].Value = gname;
        }

    }

    public class TEditListFnLanguages : TEditListFn
    {
        // External function interface
        public override object CreateNewItem(DataGridView grd)
        {
            LanguageElement le = new LanguageElement();
            // A new language starts with placeholder code and name and empty file names.
            le.Code = "LX";
            le.Name = "New language";
            le.FontFileName = "";
            le.DefFileName = "";
            return le;
        }

        public override object LoadDataFromRow(DataGridViewRow row, object o)
        {
            // Cell layout: 0 code, 1 name, 2 font file, 3 definition file; an existing object is
            // updated in place.
            LanguageElement le = (LanguageElement)o;
            if (o == null) le = new LanguageElement();
            le.Code = (string)row.Cells[0].Value;
            le.Name = (string)row.Cells[1].Value;
            le.FontFileName = (string)row.Cells[2].Value;
            le.DefFileName = (string)row.Cells[3].Value;
            return le;
        }

        public override void LoadDataInRow(DataGridViewRow row, object o)
        {
            LanguageElement le = (LanguageElement)o;
            row.Cells[0].Value = le.Code;
            row.Cells[1].Value = le.Name;
            row.Cells[2].Value = le.FontFileName;
            row.Cells[3].Value = le.DefFileName;
        }

    }

    public class TEditListFnEnum : TEditListFn
    {
        /// <summary>
        /// Column of the first per-language description; language i sits at column ml_col_id + i,
        /// e.g. 3 and 4 for two languages when this is 3.
        /// </summary>
        public int ml_col_id ;

        // External function interface
        public override object CreateNewItem(DataGridView grd)
        {
            TEnumItem ei = new TEnumItem();
            ei.Value = grd.RowCount;
            ei.Description = "#" + ei.Value.ToString();
            ei.LanguageDescriptionList = new List<LanguageDescription>();
            for (int i = 0; i < mcxData.LanguageList.Count; i++)
            {
                LanguageDescription ld = new LanguageDescription();
                ld.LanguageID = mcxData.LanguageList[i].Code;
                // One description per language in LanguageList order; only the first language gets
                // the default text.
                if (i == 0) ld.Description = ei.Description; else ld.Description = "";
                ei.LanguageDescriptionList.Add(ld);
            }

            return ei;
        }

        public override object LoadDataFromRow(DataGridViewRow row, object o)
        {
            TEnumItem ei = (TEnumItem)o;
            if (o == null)
            {
                // A row without an object gets one blank description per current language, which
                // sets how many columns are read below.
                ei = new TEnumItem();
                ei.LanguageDescriptionList = new List<LanguageDescription>();
                for (int i = 0; i < mcxData.LanguageList.Count; i++)
                {
                    LanguageDescription ld = new LanguageDescription();
                    ld.LanguageID = mcxData.LanguageList[i].Code;
                    ld.Description = "";
                    ei.LanguageDescriptionList.Add(ld);
                }
            }
            ei.Value = (int)row.Cells[0].Value;
            ei.Description = (string)row.Cells[1].Value;
            ei.Name = (string)row.Cells[2].Value;
            // Reads one column per entry in the item's own list, so that list must match the
            // grid's language columns.
            for (int i=0; i<ei.LanguageDescriptionList.Count;i++)
                ei.LanguageDescriptionList[i].Description = (string)row.Cells[i + ml_col_id].Value;
            return ei;
        }



        public override void LoadDataInRow(DataGridViewRow row, object o)
        {
            TEnumItem ei = (TEnumItem)o;
            row.Cells[0].Value = ei.Value;
            row.Cells[1].Value = ei.Description;
            row.Cells[2].Value = ei.Name;
            for (int i=0; i<ei.LanguageDescriptionList.Count; i++)
                row.Cells[i+ml_col_id].Value = ei.LanguageDescriptionList[i].Description;
        }


        public override void RemovedItem(DataGridView grd)
        {
            // Re-assign indexes to elements to reflect new index (0,1,2...)
            for (int i = 0; i < grd.RowCount; i++)
            {
                // Cell 0 holds the enum Value, so values are renumbered to row positions after a
                // deletion.
                grd.Rows[i].Cells[0].Value = i;
            }
        }

    }

}
