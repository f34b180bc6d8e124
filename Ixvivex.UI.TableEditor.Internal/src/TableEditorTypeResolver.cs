/*
 * Creates table editor columns and row styles. Columns come either from a content type's
 * properties, mapped by exact property type, or from a column type id resolved through the column
 * type extensions with a text box fallback. GetConfiguredColumn then copies a column configuration
 * onto the built column. Row styles are resolved by id through the row style extensions, built as
 * transient objects, and optionally given colors, a gradient mode and an expression parsed from
 * XML. Configuration strings that fail to parse fall back to defaults instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace Ixvivex.UI.TableEditor.Internal
{
    using System.ComponentModel;
    using System.Drawing;
    using ColumnTypes;
    using Core.Runtime;
    using Core.Runtime.Expressions;

    internal sealed class TableEditorTypeResolver : ITableEditorTypeResolver
    {
        private readonly IObjectBuilderService m_ObjectBuilderService;
        private readonly IExtensionRegistry m_ExtensionRegistry;
        private IExpressionEvaluationService m_ExpressionEvaluationService;

        public TableEditorTypeResolver(IObjectBuilderService objectBuilderService, IExtensionRegistry extensionRegistry, IExpressionEvaluationService expressionEvaluationService)
        {
            m_ObjectBuilderService = objectBuilderService;
            m_ExtensionRegistry = extensionRegistry;
            // Both accessors are bound to their extension point ids here. All column and row style
            // lookups by type id go through them.
            ColumnTypeExtensions = new ExtensionAccessor("ixvivex.ui.tableEditor.columnTypes", m_ExtensionRegistry);
            RowStyleExtensions = new ExtensionAccessor("ixvivex.ui.tableEditor.style.rows", m_ExtensionRegistry);
            m_ExpressionEvaluationService = expressionEvaluationService;
            // Only these three exact types produce columns in GetColumns.
            m_ColumnTypesByPropertyTypes.Add(typeof(bool), typeof(CheckBoxColumnType));
            m_ColumnTypesByPropertyTypes.Add(typeof(string), typeof(TextBoxColumnType));
            m_ColumnTypesByPropertyTypes.Add(typeof(Image), typeof(ImageColumn));
        }

        private ExtensionAccessor ColumnTypeExtensions { get; set; }

        private ExtensionAccessor RowStyleExtensions { get; set; }

        /// <summary>
        /// Maps bool, string and Image properties to the check box, text box and image column types.
        /// Keys match by exact property type only. A base type or interface of a property's type
        /// does not match.
        /// </summary>
        private readonly Dictionary<Type, Type> m_ColumnTypesByPropertyTypes = new Dictionary<Type, Type>();

        private Dictionary<Type, Type> ColumnTypesByPropertyTypes
        {
            get { return m_ColumnTypesByPropertyTypes; }
        }

        public IEnumerable<ITableEditorColumn> GetColumns<TContentType>()
        {
            return GetColumns(typeof (TContentType));
        }

        /// <summary>
        /// Builds one column for each property TypeDescriptor reports whose type is a key of the
        /// map; other properties, such as an int or DateTime one, are skipped. For a string
        /// property Title, the column is built from TextBoxColumnType, with Name and PropertyRef
        /// set to "Title" and HeaderText taken from DisplayName.
        /// </summary>
        public IEnumerable<ITableEditorColumn> GetColumns(Type contentType)
        {
            var result = new List<ITableEditorColumn>();
            var properties = TypeDescriptor.GetProperties(contentType);
            foreach (PropertyDescriptor pd in properties)
            {
                ITableEditorColumn column = null;
                var propertyType = pd.PropertyType;
                if (ColumnTypesByPropertyTypes.ContainsKey(propertyType))
                {
                    column = m_ObjectBuilderService.BuildTransient<ITableEditorColumn>(ColumnTypesByPropertyTypes[propertyType]);
                }

                if (column != null)
                {
                    column.HeaderText = pd.DisplayName;
                    column.PropertyRef = pd.Name;
                    column.Name = pd.Name;
                    result.Add(column);
                }
            }
            return result;
        }

        public ITableEditorColumn GetColumn(string columnTypeId)
        {
            var implementation = GetColumnImplementation(columnTypeId);
            return m_ObjectBuilderService.BuildTransient<ITableEditorColumn>(implementation);
        }

        /// <summary>
        /// An unknown id falls back to the text box column type. A ComponentLookupException is
        /// thrown only when neither the id nor the text box type is registered.
        /// </summary>
        private string GetColumnImplementation(string columnTypeId)
        {
            if (ColumnTypeExtensions.HasExtension(columnTypeId))
            {
                return ColumnTypeExtensions.GetExtension(columnTypeId).Implementation;
            }
            if (ColumnTypeExtensions.HasExtension("ixvivex.ui.tableEditor.columnTypes.textBox"))
            {
                return ColumnTypeExtensions.GetExtension("ixvivex.ui.tableEditor.columnTypes.textBox").Implementation;
            }
            throw new ComponentLookupException(columnTypeId);
        }

        public ITableEditorColumn GetConfiguredColumn(TableEditorColumnConfiguration cfg)
        {
            if (cfg == null)
            {
                throw new ArgumentNullException("cfg");
            }

            // The column type lookup can throw ComponentLookupException before any configuration
            // is applied.
            var column = GetColumn(cfg.TypeId);
            column.Name = cfg.Id;
            column.HeaderText = cfg.Name;
            column.PropertyRef = cfg.PropertyRef;
            column.ReadOnly = cfg.ReadOnly;
            column.ToolTipText = cfg.ToolTipText;
            column.AutoSizeMode = ConvertStringToAutoSizeMode(cfg.AutoSizeMode);
            return column;
        }

        /// <summary>
        /// Parses case-insensitively, so "fill" and "Fill" both match. A null, empty or unknown
        /// value makes Enum.Parse throw, and the column falls back to Fill.
        /// </summary>
        private static TableEditorColumnSizeMode ConvertStringToAutoSizeMode(string value)
        {
            try
            {
                return (TableEditorColumnSizeMode)Enum.Parse(typeof (TableEditorColumnSizeMode), value, true);
            }
            catch (Exception)
            {
                return TableEditorColumnSizeMode.Fill;
            }
        }

        public ITableEditorRowStyle GetRowStyle(string rowStyleTypeId)
        {
            return GetRowStyle(rowStyleTypeId, null);
        }

        /// <summary>
        /// With a null cfg the style is returned as built, with no colors or expression set here.
        /// </summary>
        public ITableEditorRowStyle GetRowStyle(string rowStyleTypeId, TableEditorRowStyleConfiguration cfg)
        {
            var implementation = GetRowStyleImplementation(rowStyleTypeId);
            ITableEditorRowStyle rowStyle = m_ObjectBuilderService.BuildTransient<ITableEditorRowStyle>(implementation);
            if (cfg != null)
            {
                ConfigureRowStyle(rowStyle, cfg);
            }
            return rowStyle;
        }

        private void ConfigureRowStyle(ITableEditorRowStyle rowStyle, TableEditorRowStyleConfiguration cfg)
        {
            rowStyle.BackColor = ResolveColorFromString(cfg.BackColor);
            rowStyle.BackColorGradient = ResolveColorFromString(cfg.BackColorGradient);
            rowStyle.BackColorGradientMode = ResolveGradientModeFromString(cfg.BackColorGradientMode);
            // A null or empty expression string leaves Expression null; otherwise the evaluation
            // service converts the XML.
            rowStyle.Expression = !string.IsNullOrEmpty(cfg.Expression) ? m_ExpressionEvaluationService.Xml2Expression(cfg.Expression) : null;
        }

        /// <summary>
        /// Parses a LinearGradientMode name case-insensitively; any failure yields Horizontal.
        /// </summary>
        private System.Drawing.Drawing2D.LinearGradientMode ResolveGradientModeFromString(string s)
        {
            try
            {
                return (System.Drawing.Drawing2D.LinearGradientMode)Enum.Parse(typeof (System.Drawing.Drawing2D.LinearGradientMode), s, true);
            }
            catch (Exception)
            {
                return System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            }
        }

        /// <summary>
        /// "transparent" in any letter case gives Color.Transparent. Other strings go through HTML
        /// color parsing, so "#FF0000" gives red. A null string, or one the parser rejects, throws
        /// inside the try and yields a default Color, which equals Color.Empty.
        /// </summary>
        private Color ResolveColorFromString(string color)
        {
            try
            {
                if (color.Equals("transparent", StringComparison.OrdinalIgnoreCase))
                {
                    return Color.Transparent;
                }
                return ColorTranslator.FromHtml(color);
            }
            catch (Exception)
            {
                return new Color();
            }
        }

        /// <summary>
        /// Unlike column types there is no fallback: an unregistered row style id throws
        /// ComponentLookupException.
        /// </summary>
        private string GetRowStyleImplementation(string rowStyleTypeId)
        {
            if (RowStyleExtensions.HasExtension(rowStyleTypeId))
            {
                return RowStyleExtensions.GetExtension(rowStyleTypeId).Implementation;
            }
            throw new ComponentLookupException(rowStyleTypeId);
        }
    }
}
