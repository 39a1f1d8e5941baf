// Stand-in for Microsoft.Office.Interop.Excel: Excel is a host program reached over COM, which Mono lacks; the types DataToExcel uses, nothing more.
namespace Microsoft.Office.Interop.Excel
{
    public interface Application
    {
        Application Application { get; }
        Workbooks Workbooks { get; }
        Range Cells { get; }
        Workbook ActiveWorkbook { get; }
        bool Visible { get; set; }
        void Quit();
    }

    public interface Workbooks
    {
        Workbook Add(object Template);
        void Close();
    }

    public interface _Workbook
    {
        object ActiveSheet { get; }
        void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout, object Local);
        void Close(object SaveChanges, object Filename, object RouteWorkbook);
    }

    public interface Workbook : _Workbook
    {
    }

    public interface _Worksheet
    {
        Range get_Range(object Cell1, object Cell2);
    }

    public interface Range
    {
        object this[object RowIndex, object ColumnIndex] { get; set; }
        Font Font { get; }
        object HorizontalAlignment { get; set; }
        Interior Interior { get; }
        Range EntireColumn { get; }
        Borders Borders { get; }
        object Select();
        object AutoFit();
    }

    public interface Font
    {
        object Bold { get; set; }
        object Size { get; set; }
    }

    public interface Interior
    {
        object ColorIndex { get; set; }
    }

    public interface Borders
    {
        object LineStyle { get; set; }
        Border this[XlBordersIndex Index] { get; }
    }

    public interface Border
    {
        object Weight { get; set; }
    }

    /// <summary>
    /// These enums hold only the members in use and are numbered from 0, as C# does by default,
    /// unlike Excel's interop, whose members carry Excel's own constant values.
    /// </summary>
    public enum XlFileFormat { xlExcel9795 }

    public enum XlSaveAsAccessMode { xlNoChange }

    public enum XlVAlign { xlVAlignCenter }

    public enum XlHAlign { xlHAlignCenter, xlHAlignCenterAcrossSelection }

    public enum XlBordersIndex { xlEdgeLeft, xlEdgeTop, xlEdgeBottom, xlEdgeRight }

    public enum XlBorderWeight { xlThick }
}
