// Stand-in for the NanoXLSX members that ImportXLS calls (NanoXLSX is not served here):
// Workbook.Load reads every worksheet of an .xlsx with ExcelDataReader into cells keyed by their address.
using System.Collections.Generic;
using System.IO;
using ExcelDataReader;

namespace NanoXLSX
{
    public class Workbook
    {
        public List<Worksheet> Worksheets { get; } = new List<Worksheet>();

        public static Workbook Load(string filename)
        {
            Workbook book = new Workbook();
            using (FileStream stream = File.OpenRead(filename))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateOpenXmlReader(stream))
            {
                do
                {
                    Worksheet sheet = new Worksheet { SheetName = reader.Name };
                    for (int row = 0; reader.Read(); row++)
                    {
                        for (int col = 0; col < reader.FieldCount; col++)
                        {
                            object value = reader.GetValue(col);
                            if (value != null)
                                sheet.Cells.Add(new Address(col, row).GetAddress(), new Cell(value, row));
                        }
                    }
                    book.Worksheets.Add(sheet);
                } while (reader.NextResult());
            }
            return book;
        }
    }

    public class Worksheet
    {
        public string SheetName { get; set; }
        public Dictionary<string, Cell> Cells { get; } = new Dictionary<string, Cell>();

        public bool HasCell(Address address)
        {
            return Cells.ContainsKey(address.GetAddress());
        }

        public Cell GetCell(Address address)
        {
            // A missing address throws KeyNotFoundException here, whereas NanoXLSX throws its own
            // WorksheetException.
            return Cells[address.GetAddress()];
        }
    }

    public class Cell
    {
        public enum AddressType { Default }

        public object Value { get; set; }
        public int RowNumber { get; }

        public Cell(object value, int row)
        {
            Value = value;
            RowNumber = row;
        }
    }

    public struct Address
    {
        public int Column;
        public int Row;
        public Cell.AddressType Type;

        public Address(int column, int row, Cell.AddressType type = Cell.AddressType.Default)
        {
            Column = column;
            Row = row;
            Type = type;
        }

        // "A1", "AB12"
        public string GetAddress()
        {
            // Type is ignored, so the result is always a plain address: column 27, row 11 gives
            // "AB12". NanoXLSX adds "$" signs for the fixed address types.
            string letters = "";
            for (int n = Column + 1; n > 0; n = (n - 1) / 26)
                letters = (char)('A' + (n - 1) % 26) + letters;
            return letters + (Row + 1);
        }
    }
}
