// Stand-in for the tracking database and its stored procedures p_revit_getMark and
// p_revit_getMarkBatch, over the tables of a DataSet XML file.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace SqlServer
{
    /// <summary>
    /// The tables Mark, MarkPhase, MarkPhaseLot, MarkPhaseLotItem and
    /// MarkPhaseLotItemPurchaseOrder. Mark also holds each mark's contract, category, family and
    /// dimensions, which calls are matched against and which no result returns.
    /// </summary>
    public class TrackingData
    {
        /// <summary>
        /// A SQL Server error raised by a call.
        /// </summary>
        public class ProcedureError : Exception
        {
            public readonly int Number;
            public readonly byte State;

            public ProcedureError(int number, byte state, string message) : base(message)
            {
                Number = number;
                State = state;
            }
        }

        private static readonly string[] Tables = { "Mark", "MarkPhase", "MarkPhaseLot", "MarkPhaseLotItem", "MarkPhaseLotItemPurchaseOrder" };
        /// <summary>
        /// The rows of Tables[n] hang under those of Tables[n - 1] by Keys[n - 1].
        /// </summary>
        private static readonly string[] Keys = { "MarkID", "ContractMarkPhaseID", "ContractMarkPhaseLotID", "ContractMarkPhaseLotItemID" };
        private static readonly string[] Dimensions = { "Length", "Width", "Height", "Area", "Volume", "Perimeter", "Size", "OverallHeight", "OverallWidth" };
        private static readonly string[] Matched = new[] { "ContractName", "Category", "Family" }.Concat(Dimensions).ToArray();

        private DataSet mData = new DataSet();

        public TrackingData(string path)
        {
            mData.ReadXml(path);
        }

        /// <summary>
        /// Runs a procedure with its parameters (names with '@') and returns its result sets.
        /// </summary>
        public List<DataTable> Call(string procedure, Dictionary<string, string> parameters)
        {
            Func<string, string> parameter = name =>
            {
                string value;
                if (parameters.TryGetValue("@" + name, out value))
                    return value;
                throw new ProcedureError(201, 4, "Procedure or function '" + procedure + "' expects parameter '@" + name + "', which was not supplied.");
            };

            lock (mData)
            {
                if (procedure.Equals("p_revit_getMark", StringComparison.OrdinalIgnoreCase))
                    return GetMark(parameter);
                if (procedure.Equals("p_revit_getMarkBatch", StringComparison.OrdinalIgnoreCase))
                    return new List<DataTable> { GetMarkBatch(parameter) };
            }
            throw new ProcedureError(2812, 62, "Could not find stored procedure '" + procedure + "'.");
        }

        /// <summary>
        /// The matching marks, then the rows of each table below them: five result sets.
        /// </summary>
        private List<DataTable> GetMark(Func<string, string> parameter)
        {
            List<DataRow> rows = Marks(Matched.ToDictionary(name => name, parameter)).ToList();
            List<DataTable> results = new List<DataTable>();
            for (int level = 0; level < Tables.Length; level++)
            {
                if (level > 0)
                    rows = Children(level, rows);

                DataTable result = new DataTable();
                DataColumn[] columns = mData.Tables[Tables[level]].Columns.Cast<DataColumn>()
                    .Where(column => !Matched.Contains(column.ColumnName)).ToArray();
                foreach (DataColumn column in columns)
                    result.Columns.Add(column.ColumnName, column.DataType);
                foreach (DataRow row in rows)
                    result.Rows.Add(columns.Select(column => row[column]).ToArray());
                results.Add(result);
            }
            return results;
        }

        /// <summary>
        /// One row for each RevitMark of @XML that matches a mark: its UniqueID, the mark's status,
        /// its first lot's production status and its first purchase order.
        /// </summary>
        private DataTable GetMarkBatch(Func<string, string> parameter)
        {
            string contractName = parameter("ContractName");
            XmlDocument document = new XmlDocument();
            document.LoadXml(parameter("XML"));

            DataTable result = new DataTable();
            result.Columns.Add("UniqueID");
            result.Columns.Add("TrackingStatus", mData.Tables["Mark"].Columns["Status"].DataType);
            result.Columns.Add("ProductionStatus", mData.Tables["MarkPhaseLot"].Columns["ProductionStatus"].DataType);
            DataColumnCollection orderColumns = mData.Tables["MarkPhaseLotItemPurchaseOrder"].Columns;
            result.Columns.Add("PurchaseOrder", orderColumns["Name"].DataType);
            result.Columns.Add("Supplier", orderColumns["Supplier"].DataType);
            result.Columns.Add("OrderQuantity", orderColumns["OrderQuantity"].DataType);
            result.Columns.Add("ReceivedQuantity", orderColumns["ReceivedQuantity"].DataType);
            result.Columns.Add("DeliveryDate");

            foreach (XmlElement element in document.SelectNodes("/RevitMarks/RevitMark"))
            {
                DataRow mark = Marks(Matched.ToDictionary(name => name,
                    name => name == "ContractName" ? contractName : element.GetAttribute(name.ToLowerInvariant()))).FirstOrDefault();
                if (mark == null)
                    continue;

                List<DataRow> lots = Children(2, Children(1, new List<DataRow> { mark }));
                DataRow lot = lots.FirstOrDefault();
                DataRow order = Children(4, Children(3, lots)).FirstOrDefault();
                object date = order == null || order["DeliveryDate"] is DBNull ? null
                    : Convert.ToDateTime(order["DeliveryDate"], CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
                result.Rows.Add(element.GetAttribute("UniqueID"), mark["Status"], lot?["ProductionStatus"], order?["Name"],
                    order?["Supplier"], order?["OrderQuantity"], order?["ReceivedQuantity"], date);
            }
            return result;
        }

        /// <summary>
        /// Marks whose texts equal the wanted ones (ignoring case and trailing blanks) and whose
        /// dimensions equal them as numbers rounded to 3 decimals.
        /// </summary>
        private IEnumerable<DataRow> Marks(Dictionary<string, string> wanted)
        {
            return mData.Tables["Mark"].Rows.Cast<DataRow>().Where(mark => wanted.All(pair => Dimensions.Contains(pair.Key)
                ? Math.Round(Number(mark[pair.Key]), 3) == Math.Round(Number(pair.Value), 3)
                : string.Equals(Convert.ToString(mark[pair.Key]).TrimEnd(), (pair.Value ?? "").TrimEnd(), StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// The rows of Tables[level] under any of the given rows of the level above.
        /// </summary>
        private List<DataRow> Children(int level, List<DataRow> parents)
        {
            string key = Keys[level - 1];
            HashSet<string> ids = new HashSet<string>(parents.Select(row => Convert.ToString(row[key], CultureInfo.InvariantCulture)));
            return mData.Tables[Tables[level]].Rows.Cast<DataRow>()
                .Where(row => ids.Contains(Convert.ToString(row[key], CultureInfo.InvariantCulture))).ToList();
        }

        /// <summary>
        /// A number from the file or from the add-in's text, in the invariant or the current
        /// culture; empty is 0 and anything else matches nothing.
        /// </summary>
        private static double Number(object value)
        {
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            double number;
            if (string.IsNullOrWhiteSpace(text))
                return 0;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ||
                double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
                return number;
            return double.NaN;
        }
    }
}
