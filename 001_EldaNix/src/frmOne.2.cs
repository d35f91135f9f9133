using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Office.Interop.Excel;
using System.ComponentModel;
using System.Xml.Serialization;
using VelneLin;


namespace EldaNix
{
	public partial class frmOne : System.Windows.Forms.Form 
	{
		#region Find a specific excel column
		/// <summary>
		/// Scans row by row and returns the 1-based column of the first cell whose trimmed text
		/// equals Descr exactly, with case counting. Returns -1 when no cell matches, so callers
		/// must check before using the result as an index.
		/// </summary>
		private int FindColByDescr (Range range ,String Descr)
		{
            String ContentCell;
            Range FindCell;

            for (int iRow = 1; iRow <= range.Rows.Count; iRow++)
            {
                for (int iCol = 1; iCol <= range.Columns.Count; iCol++)
                {
                    FindCell = range.Cells[iRow, iCol] as Range;
                    // Text is the displayed value, so a number is compared as it is formatted in
                    // the sheet.
                    ContentCell  = FindCell.Text.ToString().Trim();

                    if (ContentCell == Descr)
					{
						return (iCol);
					}
					
				}
			}
			return(-1);
		}
		
		#endregion
        #region Verifica se è una riga valida 
		/*
		12/03/2012
		description: Verifica se è una riga valida 
		*/
		bool IsValidRow (Worksheet worksheet, int numRow)
		{
            Range FindCell;
            string celleA = string.Empty, celleB = string.Empty, celleC = string.Empty;
            FindCell= worksheet.Cells[numRow, 1] as Range;
            celleA = FindCell.Text.ToString(); 
            FindCell = worksheet.Cells[numRow, 2] as Range;
            celleB = FindCell.Text.ToString(); 
            FindCell= worksheet.Cells[numRow, 3] as Range;
            celleC = FindCell.Text.ToString(); 
            // A row counts as valid when any of columns A to C has non-blank text. Data in later
            // columns alone does not make it valid.
            if ((celleA.Trim() == string.Empty) && (celleB.Trim() == string.Empty) && (celleC.Trim() == string.Empty))
            {
				return(false);
			}
			else
				return (true);
		}
		#endregion

        private void mergeXLStoolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A project with at most one menu is treated as empty, and merging is refused.
            if (mcxData.MenuList.Count <= 1)
            {
                MessageBox.Show("No valid project!", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = m_CurrentCompilePath;
            openFileDialog.Filter = "XLS files (*.XLS)|*.XLS";
            openFileDialog.FilterIndex = 2;
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() != DialogResult.OK)
                return;

            // Refresh shows the wait cursor before the merge blocks the UI thread.
            this.Cursor = Cursors.WaitCursor;
            this.Refresh();
            System.Threading.Thread.Sleep(1);

            MergeWithExcelFile(openFileDialog.FileName);

            this.Cursor = Cursors.Default;
        }
        
        private void MergeXmlFile()
        {
            frmMerge merge = new frmMerge(m_CurrentCompilePath, mcxData.ParameterModbusAddressEditable);
            DialogResult result = merge.ShowDialog(this);

            if (result == DialogResult.OK)
            {
                // The overwrite options are stored in fields before loading, so MergeProcedure can
                // read them.
                m_MergeXmlFile = merge.MergeFileName;
                m_MergeOverwriteMenuDescriptions = merge.OverwriteMenuDescriptions;
                m_MergeOverwriteParamsDescriptions = merge.OverwriteParamsDescriptions;
                m_MergeOverwriteAlarmsDescriptions = merge.OverwriteAlarmsDescriptions;
                m_MergeOverwriteStringsDescriptions = merge.OverwriteStringsDescriptions;
                m_MergeOverwriteIODescriptions = merge.OverwriteIODescriptions;
                m_MergeOverwriteLabels = merge.OverwriteLabels;
                m_MergeOverwriteLevel = merge.OverwriteLevel;
                m_MergeOverwriteKappa = merge.OverwriteKappa;
                m_MergeOverwriteVisibility = merge.OverwriteVisibility;
                m_MergeOverwriteRW = merge.OverwriteRW;
                m_MergeOverwriteModbusAddress = merge.OverwriteModbusAddress;

                XmlTextReader reader = null;
                try
                {
                    reader = new XmlTextReader(m_MergeXmlFile);
                    // With no resolver, external entities and DTDs in the merge file are not
                    // fetched.
                    reader.XmlResolver = null;
                    XmlSerializer serializer = new XmlSerializer(typeof(EldaNixData));
                    // CanDeserialize checks that the root element matches EldaNixData, so an
                    // unrelated XML file gives a message instead of an exception.
                    if (serializer.CanDeserialize(reader))
                    {
                        mcxMerge = (EldaNixData)serializer.Deserialize(reader);
                        MergeProcedure();
                    }
                    else
                    {
                        MessageBox.Show("File not found or not compatible", "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                catch (FileNotFoundException)
                {
                    MessageBox.Show("File not found", "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                finally
                {
                    reader.Close();
                }
            }
        }
        
        /// <summary>
        /// Works out the register address and bit of an alarm from its 0-based alarmCounter. Packed
        /// alarms hold 16 per register, with the first register at ModbusBaseAddress + 1. Unpacked
        /// alarms take one register each, and their bit is -1.
        /// </summary>
        private void CalculateNextAlarmModbusAddress(bool ExportAlarmsAsPackedArray, bool ExportAlarmsAsPackedArrayRBit, int ModbusBaseAddress, 
            int alarmCounter, out int nextModbusAddress, out int nextBitPos)
        {
            if (ExportAlarmsAsPackedArray)
            {
                if (ExportAlarmsAsPackedArrayRBit)
                {
                    // 11/12/2019 Se richiesto RBIT, aggiungo una variabile ad 8 bit
                    // se (alarmCounter / 16) è pari, aggiungo 1 altrimenti tolgo 1
                    int byteToSkip = alarmCounter / 16;
                    if ((byteToSkip % 2) == 0)
                        byteToSkip++;
                    else
                        byteToSkip--;

                    nextModbusAddress = ModbusBaseAddress + byteToSkip + 1;
                    
                    int modbusBit = alarmCounter % 16;
                    nextBitPos = modbusBit;
                }
                else
                {
                    nextModbusAddress = ModbusBaseAddress + (alarmCounter / 16) + 1;

                    // 05/03/2019 Mentre i param_0_X, sono normali
                    // gli allarmi sono:
                    //  byte1  -  byte0        byte3  -  byte2      ecc.
                    // | 9 8 | A | 
                    int tempBit = alarmCounter % 16 + 8;
                    if (tempBit > 15)
                        tempBit %= 16;

                    nextBitPos = tempBit;
                }
            }
            else
            {
                // Counter 0 gives base + 1, so the numbering matches the packed layouts.
                nextModbusAddress = ModbusBaseAddress + alarmCounter + 1;
                nextBitPos = -1;
            }
        }
        
        /// <summary>
        /// Builds a new Alarm with the source's settings, including the register data ModbusIndex
        /// and VarMask.
        /// </summary>
        private Alarm CopyAlarmItem(Alarm sourceAlarm)
        {
            Alarm alarmDest = new Alarm();

            // 11/12/2019 Bug, previsto proprietà nascosta
            alarmDest.Label = sourceAlarm.Label;

            alarmDest.Description = sourceAlarm.Description;
            alarmDest.LanguageDescriptionList = sourceAlarm.LanguageDescriptionList;
            alarmDest.AlarmEnabled = sourceAlarm.AlarmEnabled;
            alarmDest.ResetType = sourceAlarm.ResetType;
            alarmDest.SemiAutoPeriod = sourceAlarm.SemiAutoPeriod;
            alarmDest.StartupDelay = sourceAlarm.StartupDelay;
            alarmDest.SteadyDelay = sourceAlarm.SteadyDelay;
            alarmDest.ActiveWithUnitOff = sourceAlarm.ActiveWithUnitOff;
            alarmDest.AlarmRele = sourceAlarm.AlarmRele;
            alarmDest.WarningRele = sourceAlarm.WarningRele;
            alarmDest.Buzzer = sourceAlarm.Buzzer;
            alarmDest.CircuitOrSystem = sourceAlarm.CircuitOrSystem;
            alarmDest.Compressors = sourceAlarm.Compressors;
            alarmDest.FanOrPumpEvap = sourceAlarm.FanOrPumpEvap;
            alarmDest.FanOrPumpCond = sourceAlarm.FanOrPumpCond;
            alarmDest.Heaters = sourceAlarm.Heaters;
            alarmDest.ModbusIndex = sourceAlarm.ModbusIndex;
            alarmDest.VarMask = sourceAlarm.VarMask;
            alarmDest.VariableName = sourceAlarm.VariableName;
            alarmDest.Dependence = sourceAlarm.Dependence;
            alarmDest.VarType = sourceAlarm.VarType;

            return(alarmDest);
        }
	}
}
