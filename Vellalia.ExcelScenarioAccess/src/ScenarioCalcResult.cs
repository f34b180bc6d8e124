/*
 * Holds calculation results and the column layouts used to write them. A ScenarioCalcResult names
 * a scenario and collects ScenarioCalcResultLine rows, each a dictionary from column header text
 * to a value. ScenarioCalcResultsColumns maps header texts to worksheet column letters, and each
 * of its static presets builds a fresh layout on every access. The writer looks up each key of a
 * line in a layout to find the target column, so keys must match the header texts exactly, and
 * keys missing from the layout are not written.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vellalia.ExcelScenarioAccess
{
    /// <summary>
    /// One scenario's result set; the name is stored unchecked and, in multi-file mode, becomes the
    /// result file's name.
    /// </summary>
    public class ScenarioCalcResult
    {
        /// <summary>
        /// Only InsertLine adds to this list, and nothing removes lines from it.
        /// </summary>
        private readonly IList<ScenarioCalcResultLine> m_Data;

        public ScenarioCalcResult(string scenarioName)
        {
            // Null or empty names are accepted here, unlike in Scenario.
            ScenarioName = scenarioName;
            m_Data = new List<ScenarioCalcResultLine>();
        }

        public string ScenarioName { get; }

        /// <summary>
        /// Each read copies the list into a new read-only wrapper, so a snapshot taken before
        /// InsertLine will not show the new line, and repeated reads in a loop copy each time.
        /// </summary>
        public IReadOnlyList<ScenarioCalcResultLine> Data
        {
            get
            {
                return new List<ScenarioCalcResultLine>(m_Data).AsReadOnly();
            }
        }

        /// <summary>
        /// Lines are kept in insertion order, which is the row order the writer uses; duplicate
        /// lines are allowed.
        /// </summary>
        public void InsertLine(ScenarioCalcResultLine scenarioCalcResultLine)
        {
            if (scenarioCalcResultLine == null)
                throw new ArgumentNullException(nameof(scenarioCalcResultLine));

            m_Data.Add(scenarioCalcResultLine);
        }
    }
    
    /// <summary>
    /// A mapping from header text to column letter for one result sheet layout.
    /// </summary>
    public class ScenarioCalcResultsColumns
    {
        /// <summary>
        /// Key is the header text; value is the column letter, such as "A".
        /// </summary>
        private IDictionary<string, string> mMapping;

        public ScenarioCalcResultsColumns()
        {
            mMapping = new Dictionary<string, string>();
        }

        /// <summary>
        /// A read-only view over the live dictionary, not a copy, so later Insert calls show
        /// through; a new wrapper is made on every access.
        /// </summary>
        public IReadOnlyDictionary<string, string> Mapping => new ReadOnlyDictionary<string, string>(mMapping);

        /// <summary>
        /// Adds or overwrites: Insert("Project", "A") followed by Insert("Project", "B") leaves
        /// Project in column B. Letters are not checked for duplicates, so two headers can share
        /// one column.
        /// </summary>
        public void Insert(string columnId, string columnName)
        {
            if (Mapping.ContainsKey(columnId))
            {
                mMapping[columnId] = columnName;
                return;
            }

            mMapping.Add(columnId, columnName);
        }

        /// <summary>
        /// Each preset getter returns a new instance, so a caller may Insert into it without
        /// changing what the same getter returns later.
        /// </summary>
        public static ScenarioCalcResultsColumns Default
        {
            get
            {
                var scenarioCalcResultsColumns = new ScenarioCalcResultsColumns();
                // Thirteen columns, Project to Scenario in A to M; unlike the raw-data presets,
                // this one has no product name, product arrow or flow amount columns.
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Project, "A");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Model, "B");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Net, "C");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Timestamp, "D");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Product, "E");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.LciaMethod, "F");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Phase, "G");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Process, "H");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.MaterialType, "I");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Material, "J");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Quantity, "K");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Unit, "L");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Scenario, "M");

                return scenarioCalcResultsColumns;
            }
        }

        /// <summary>
        /// Nineteen columns, A to S, which add product, arrow, material group, flow type and basic
        /// quantity columns.
        /// </summary>
        public static ScenarioCalcResultsColumns MaterialRawDataColumns
        {
            get
            {
                var scenarioCalcResultsColumns = new ScenarioCalcResultsColumns();
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Project, "A");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Model, "B");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Net, "C");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Timestamp, "D");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Product, "E");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.ProductName, "F");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.ProductArrow, "G");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.ProductFlowAmount, "H");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Phase, "I");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Arrow, "J");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.MaterialGroup, "K");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.FlowType, "L");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.MaterialType, "M");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Material, "N");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.BasicQuantity, "O");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.BasicUnit, "P");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Quantity, "Q");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Unit, "R");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Scenario, "S");

                return scenarioCalcResultsColumns;
            }
        }
        
        /// <summary>
        /// Sixteen columns, A to P. This is the layout the result file creator uses for headers and
        /// the writer uses for data, so changing a letter here moves both.
        /// </summary>
        public static ScenarioCalcResultsColumns LciaRawDataColumns
        {
            get
            {
                var scenarioCalcResultsColumns = new ScenarioCalcResultsColumns();
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Project, "A");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Model, "B");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Net, "C");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Timestamp, "D");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Product, "E");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.ProductName, "F");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.ProductArrow, "G");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.ProductFlowAmount, "H");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.LciaMethod, "I");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Phase, "J");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Process, "K");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.MaterialType, "L");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Material, "M");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Quantity, "N");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Unit, "O");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Scenario, "P");

                return scenarioCalcResultsColumns;
            }
        }

        /// <summary>
        /// Same keys and letters as MaterialRawDataColumns, built as a separate instance.
        /// </summary>
        public static ScenarioCalcResultsColumns MfcaRawDataColumns
        {
            get
            {
                var scenarioCalcResultsColumns = new ScenarioCalcResultsColumns();
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Project, "A");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Model, "B");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Net, "C");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Timestamp, "D");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Product, "E");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.ProductName, "F");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.ProductArrow, "G");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.ProductFlowAmount, "H");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Phase, "I");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Arrow, "J");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.MaterialGroup, "K");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.FlowType, "L");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.MaterialType, "M");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Material, "N");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.BasicQuantity, "O");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.BasicUnit, "P");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Quantity, "Q");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Unit, "R");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Scenario, "S");

                return scenarioCalcResultsColumns;
            }
        }
        
        /// <summary>
        /// Eleven columns, A to K, starting with From, Arrow and To instead of the project columns.
        /// </summary>
        public static ScenarioCalcResultsColumns InventoryFlowsRawDataColumns
        {
            get
            {
                var scenarioCalcResultsColumns = new ScenarioCalcResultsColumns();
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.From, "A");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Arrow, "B");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.To, "C");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Period, "D");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.MaterialGroup, "E");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.FlowType, "F");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.MaterialType, "G");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Material, "H");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Quantity, "I");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Unit, "J");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Scenario, "K");

                return scenarioCalcResultsColumns;
            }
        }
        
        /// <summary>
        /// Nine columns, A to I, with Begin Quantity and End Quantity in place of a single
        /// Quantity.
        /// </summary>
        public static ScenarioCalcResultsColumns InventoryStocksRawDataColumns
        {
            get
            {
                var scenarioCalcResultsColumns = new ScenarioCalcResultsColumns();
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Place, "A");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Period, "B");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.MaterialGroup, "C");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.MaterialType, "D");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Material, "E");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.BeginQuantity, "F");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.EndQuantity, "G");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Unit, "H");
                scenarioCalcResultsColumns.Insert(ScenarioCalcResultsColumnNames.Scenario, "I");

                return scenarioCalcResultsColumns;
            }
        }
    }

    /// <summary>
    /// One result row as header text mapped to value; the writer stores each value into its cell as
    /// the object it is.
    /// </summary>
    public class ScenarioCalcResultLine
    {
        public ScenarioCalcResultLine(IDictionary<string, object> data)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            // A line with no entries is rejected. A line whose keys all miss the layout is still
            // accepted and leaves a blank row when written.
            if (data.Count == 0)
                throw new ArgumentException("The data line of a calculation result set must not be empty!", nameof(data));

            // ReadOnlyDictionary wraps the caller's dictionary without copying it, so the caller's
            // later changes still show through Data.
            Data = new ReadOnlyDictionary<string, object>(data);
        }

        // Column name, value
        public IReadOnlyDictionary<string, object> Data { get; }
    }
}
