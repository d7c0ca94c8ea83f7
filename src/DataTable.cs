/*
 * Provides a small in-memory table. Columns is an ordered list of names, and each row is a DataRow
 * dictionary from column name to value. AddRow pairs its values with the columns by position.
 */
using System;
using System.Collections.Generic;

public class DataRow : Dictionary<string, object> {
    /// <summary>
    /// Hides the Dictionary indexer. A missing column reads as null instead of throwing
    /// KeyNotFoundException, and setting a column either replaces its value or adds it.
    /// </summary>
    public new object this[string column] {
        get {
            if (ContainsKey(column))
                return base[column];

            return null;
        }

        set {
            if (ContainsKey(column))
                base[column] = value;
            else
                Add(column, value);
        }
    }
}

public class DataTable {
    public DataTable() {
        Columns = new List<string>();
        Rows = new List<DataRow>();
    }

    public List<string> Columns { get; set; }

    public List<DataRow> Rows { get; set; }

    /// <summary>
    /// A row number outside 0 to Rows.Count-1 throws ArgumentOutOfRangeException from List.
    /// </summary>
    public DataRow this[int row] => Rows[row];

    public void AddRow(object[] values) {
        // With 3 columns and 2 values this throws before any row is changed. If a column name is
        // repeated, the later value overwrites the earlier one in that row.
        if (values.Length != Columns.Count)
            throw new IndexOutOfRangeException(
                "The number of values in the row must match the number of column");

        var dataRow = new DataRow();
        for (var i = 0; i < values.Length; i++)
            dataRow[Columns[i]] = values[i];

        Rows.Add(dataRow);
    }
}
