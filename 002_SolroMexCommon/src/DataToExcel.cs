/*
 * Exports a DataTable to a spreadsheet file by driving a spreadsheet application through COM
 * interop, and trims older exports from the target folder. OutputExcel creates the application,
 * writes headers, rows, a footer and a title, then applies formatting and borders. It then deletes
 * old files, saves under a timestamp name and, in a finally block, closes and releases every COM
 * object. The startTime and endTime fields it records are later read by KillExcelProcess.
 * CreateExcel is a separate fixed-content export.
 */
using System;
using System.Data;
using Microsoft.Office.Interop.Excel;

namespace SolroMex.Common
{
    public class DataToExcel
    {
        /// <summary>
        /// Used as Interior.ColorIndex for each header cell in OutputExcel. The constructor sets it
        /// to 15, and the property can change it before an export.
        /// </summary>
        private int titleColorIndex;

        /// <summary>
        /// Start of the window that OutputExcel records and KillExcelProcess reads. Until an export
        /// runs, both fields hold default(DateTime), so no process can fall strictly between them.
        /// </summary>
        private System.DateTime startTime;

        private System.DateTime endTime;

        public DataToExcel()
        {
            this.titleColorIndex = 15;
        }

        public int TitleColorIndex
        {
            get
            {
                return this.titleColorIndex;
            }
            set
            {
                this.titleColorIndex = value;
            }
        }

        /// <summary>
        /// Writes six fixed cells into a new workbook and saves it to a hard-coded path in the
        /// 97-95 format. The application is then made visible, and no COM object is closed or
        /// released, so the instance keeps running with the workbook open.
        /// </summary>
        public void CreateExcel()
        {
            Application application = (Application)System.Activator.CreateInstance(System.Type.GetTypeFromCLSID(new System.Guid("00024500-0000-0000-C000-000000000046")));
            application.Application.Workbooks.Add(true);
            application.Cells[1, 1] = "示范软件服务器信息";
            application.Cells[1, 2] = "示范软件服务器配置信息";
            application.Cells[2, 1] = "示范管理服务器(MainServer)";
            application.Cells[2, 2] = "厂商软件版本:";
            application.Cells[3, 1] = "配置工具(SFTools)";
            application.Cells[3, 2] = "1.0.2.0";
            string destFileName = "D:\\SF\\Output\\示范软件信息.xls";
            ((_Workbook)application.ActiveWorkbook).SaveAs(destFileName, XlFileFormat.xlExcel9795, null, null, false, false, XlSaveAsAccessMode.xlNoChange, null, null, null, null, null);
            application.Visible = true;
        }

        /// <summary>
        /// Layout: with three columns and two rows, headers go in B4:D4, data in rows 5–6 and the
        /// footer in B7. The title goes in B2, centred across B2:D2, and borders enclose B4:D7. The
        /// return value is the bare file name, not the full path.
        /// </summary>
        public string OutputExcel(System.Data.DataTable dt, string strTitle, string FilePath)
        {
            this.startTime = System.DateTime.Now;
            // Row 4 is the header row. columnIndex is incremented before every write, so the first
            // column lands in column 2 (B) and column A stays empty.
            int rowIndex = 4;
            int columnIndex = 1;
            Application application = (Application)System.Activator.CreateInstance(System.Type.GetTypeFromCLSID(new System.Guid("00024500-0000-0000-C000-000000000046")));
            _Workbook workbook = null;
            _Worksheet worksheet = null;
            string fileName;
            // Quit and the COM release run even when the export fails, so no hidden spreadsheet
            // process is left behind.
            try
            {
                workbook = application.Workbooks.Add(true);
                worksheet = (_Worksheet)workbook.ActiveSheet;

                foreach (System.Data.DataColumn column in dt.Columns)
                {
                    columnIndex++;
                    application.Cells[4, columnIndex] = column.ColumnName;
                    worksheet.get_Range(application.Cells[4, columnIndex], application.Cells[4, columnIndex]).Font.Bold = true;
                    worksheet.get_Range(application.Cells[4, columnIndex], application.Cells[4, columnIndex]).HorizontalAlignment = XlVAlign.xlVAlignCenter;
                    worksheet.get_Range(application.Cells[4, columnIndex], application.Cells[4, columnIndex]).Select();
                    worksheet.get_Range(application.Cells[4, columnIndex], application.Cells[4, columnIndex]).Interior.ColorIndex = this.titleColorIndex;
                }

                foreach (System.Data.DataRow dataRow in dt.Rows)
                {
                    // Each data row restarts at column 1 so that the pre-increment again places
                    // the first value in column 2.
                    rowIndex++;
                    columnIndex = 1;
                    foreach (System.Data.DataColumn dataColumn in dt.Columns)
                    {
                        columnIndex++;
                        // Only exact DateTime and String column types get special handling. Every
                        // other type goes through ToString, and a DBNull value then becomes an
                        // empty string.
                        if (dataColumn.DataType == System.Type.GetType("System.DateTime"))
                        {
                            // A DBNull value gives an empty cell; the output reads year年month月day日 with
                            // no zero padding, e.g. 2024年3月5日.
                            application.Cells[rowIndex, columnIndex] = dataRow[dataColumn.ColumnName] == System.DBNull.Value ? "" : System.Convert.ToDateTime(dataRow[dataColumn.ColumnName].ToString()).ToString("yyyy'年'M'月'd'日'");
                            worksheet.get_Range(application.Cells[rowIndex, columnIndex], application.Cells[rowIndex, columnIndex]).HorizontalAlignment = XlVAlign.xlVAlignCenter;
                        }
                        else if (dataColumn.DataType == System.Type.GetType("System.String"))
                        {
                            // String cells get a leading tab character. A DBNull value here yields
                            // a cell holding only that tab.
                            application.Cells[rowIndex, columnIndex] = "\t" + dataRow[dataColumn.ColumnName].ToString();
                            worksheet.get_Range(application.Cells[rowIndex, columnIndex], application.Cells[rowIndex, columnIndex]).HorizontalAlignment = XlVAlign.xlVAlignCenter;
                        }
                        else
                        {
                            application.Cells[rowIndex, columnIndex] = dataRow[dataColumn.ColumnName].ToString();
                        }
                    }
                }

                // The footer sits in the row just after the last data row. With no rows, rowIndex
                // is still 4, so the footer lands in row 5.
                int lastRow = rowIndex + 1;
                int footerStartColumn = 2;
                application.Cells[lastRow, footerStartColumn] = "示范软件信息";
                worksheet.get_Range(application.Cells[lastRow, footerStartColumn], application.Cells[lastRow, footerStartColumn]).HorizontalAlignment = XlHAlign.xlHAlignCenter;
                worksheet.get_Range(application.Cells[lastRow, footerStartColumn], application.Cells[lastRow, columnIndex]).Select();

                // The title is written after the grid is built, because centring it across the
                // selection needs the final columnIndex.
                application.Cells[2, 2] = strTitle;
                worksheet.get_Range(application.Cells[2, 2], application.Cells[2, 2]).Font.Bold = true;
                worksheet.get_Range(application.Cells[2, 2], application.Cells[2, 2]).Font.Size = 22;

                worksheet.get_Range(application.Cells[4, 2], application.Cells[lastRow, columnIndex]).Select();
                worksheet.get_Range(application.Cells[4, 2], application.Cells[lastRow, columnIndex]).EntireColumn.AutoFit();

                worksheet.get_Range(application.Cells[2, 2], application.Cells[2, columnIndex]).Select();
                worksheet.get_Range(application.Cells[2, 2], application.Cells[2, columnIndex]).HorizontalAlignment = XlHAlign.xlHAlignCenterAcrossSelection;

                // A thin line is drawn on every cell of the block first, and then the four outer
                // edges are redrawn thick.
                worksheet.get_Range(application.Cells[4, 2], application.Cells[lastRow, columnIndex]).Borders.LineStyle = 1;
                worksheet.get_Range(application.Cells[4, 2], application.Cells[lastRow, 2]).Borders[XlBordersIndex.xlEdgeLeft].Weight = XlBorderWeight.xlThick;
                worksheet.get_Range(application.Cells[4, 2], application.Cells[4, columnIndex]).Borders[XlBordersIndex.xlEdgeTop].Weight = XlBorderWeight.xlThick;
                worksheet.get_Range(application.Cells[4, columnIndex], application.Cells[lastRow, columnIndex]).Borders[XlBordersIndex.xlEdgeRight].Weight = XlBorderWeight.xlThick;
                worksheet.get_Range(application.Cells[lastRow, 2], application.Cells[lastRow, columnIndex]).Borders[XlBordersIndex.xlEdgeBottom].Weight = XlBorderWeight.xlThick;

                // endTime is taken before the folder cleanup and the save. The application created
                // above started after startTime, so it falls inside the window KillExcelProcess
                // uses.
                this.endTime = System.DateTime.Now;
                // Cleanup runs before the new file is saved, so the new export is not counted or
                // deleted. FilePath is joined to the name without a separator, so it must already
                // end with one.
                this.DeleteOldFiles(FilePath);
                fileName = System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".xls";
                ((_Workbook)application.ActiveWorkbook).SaveAs(FilePath + fileName, XlFileFormat.xlExcel9795, null, null, false, false, XlSaveAsAccessMode.xlNoChange, null, null, null, null, null);
            }
            finally
            {
                // The workbook is closed before Workbooks.Close and Quit. The references are then
                // released in the order worksheet, workbook, application, and GC.Collect follows
                // to finalise any remaining runtime wrappers.
                if (workbook != null)
                {
                    workbook.Close(null, null, null);
                }
                application.Workbooks.Close();
                application.Quit();
                if (worksheet != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(worksheet);
                    worksheet = null;
                }
                if (workbook != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(workbook);
                    workbook = null;
                }
                if (application != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(application);
                    application = null;
                }
                System.GC.Collect();
            }
            // Reached only when SaveAs succeeded, so fileName is always assigned here. Any
            // exception propagates after the finally block has run.
            return fileName;
        }

        public void KillExcelProcess()
        {
            // Kills every process named EXCEL whose start time lies strictly between the last
            // export's start and end times. It has an effect only after OutputExcel has run.
            System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName("EXCEL");
            for (int i = 0; i < processes.Length; i++)
            {
                System.Diagnostics.Process process = processes[i];
                System.DateTime startTime = process.StartTime;
                if (startTime > this.startTime && startTime < this.endTime)
                {
                    process.Kill();
                }
            }
        }

        private void DeleteOldFiles(string path)
        {
            // Example: with 13 matching files, they are sorted oldest first by last write time and
            // the first ten are deleted, leaving 3. A file that fails to delete is skipped
            // silently, and the loop moves on.
            string[] files = System.IO.Directory.GetFiles(path, "*.xls");
            // Nothing is deleted until the folder holds more than ten exports; then the ten oldest
            // are deleted.
            if (files.Length <= 10)
            {
                return;
            }
            System.Array.Sort(files, (a, b) => System.IO.File.GetLastWriteTime(a).CompareTo(System.IO.File.GetLastWriteTime(b)));
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    System.IO.File.Delete(files[i]);
                }
                catch
                {
                }
            }
        }
    }
}
