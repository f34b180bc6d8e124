/*
 * Defines an image column that supplies each row's icon when no Expression is set. After the
 * column is added to a grid it handles that grid's CellFormatting event. For an empty cell that
 * asks for an Image, it finds the row's bound object, asks the decorator service for an icon id
 * and loads the bitmap once per id.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Expressions;

namespace Ixvivex.UI.TableEditor.Internal.ColumnTypes
{
  [ColumnType("ixvivex.ui.tableEditor.columnTypes.image", "ixvivex.ui.tableEditor.internal", typeof(ImageColumn), Name = "Table Editor Image Column Type", Description = "A column type for displaying Images or Icons.")]
  internal sealed class ImageColumn : DataGridViewImageColumn, ITableEditorColumn
  {
    /// <summary>
    /// Maps a bound row object to an icon id; it is used only when no Expression is set.
    /// </summary>
    private readonly ILabelDecoratorService m_DecoratorService;
    private readonly IIconResourceService m_IconResourceService;
    /// <summary>
    /// Holds the image loaded for each icon id; it is created on first use through ImagesByIdCache.
    /// </summary>
    private IDictionary<string, Image> m_ImagesByIdCache;

	public IExpression Expression { get; set; }

	public string TypeId { get; set; }

	public string PropertyRef { get; set; }

	public TableEditorColumnSizeMode AutoSizeMode { get; set; }

	public ImageColumn(ILabelDecoratorService decoratorService, IIconResourceService iconResourceService)
	{
		m_DecoratorService = decoratorService;
		m_IconResourceService = iconResourceService;
	}

	protected override void OnDataGridViewChanged()
    {
      base.OnDataGridViewChanged();
      // The grid is null when the column has been removed, so the handler is attached only while
      // it belongs to a grid.
      if (this.DataGridView != null)
        this.DataGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(this.OnCellFormating);
    }

    private void OnCellFormating(object sender, DataGridViewCellFormattingEventArgs e)
    {
      // The grid raises this event for every cell, so the handler acts only on cells of this
      // column that have no value and whose requested type is Image.
      if (sender == this.DataGridView && this.DataGridView.Columns[e.ColumnIndex] == this && this.Expression == null && (e.Value == null && e.DesiredType == typeof (Image)))
        e.Value = this.GetImageFromDecorator(e.RowIndex);
    }

    private System.Drawing.Image GetImageFromDecorator(int rowIndex)
    {
      // A position of -1 means there is no current item, so the cell gets no image.
      if (this.DataGridView.GetCurrencyManagerPosition() == -1)
        return null;
      // With 3 rows the highest valid index is 2, so an index of 3 returns null.
      if (rowIndex > this.DataGridView.Rows.Count - 1)
        return null;
      if (this.DataGridView.Rows[rowIndex].DataBoundItem == null)
        return null;
      object boundElement = this.DataGridView.Rows[rowIndex].DataBoundItem;
      string iconId;
      // If the decorator gives no icon id for the bound object, the cell stays empty.
      if (!this.m_DecoratorService.TryGetIconId(boundElement, out iconId))
        return null;
      System.Drawing.Image cachedBitmap;
      // Rows that share an icon id all reuse the one Image loaded the first time.
      if (this.ImagesByIdCache.TryGetValue(iconId, out cachedBitmap))
        return cachedBitmap;
      System.Drawing.Image loadedBitmap = this.m_IconResourceService.GetBitmap(iconId);
      // Even a null result from GetBitmap is stored, and later lookups for that id return null
      // without loading again.
      this.ImagesByIdCache.Add(iconId, loadedBitmap);
      return loadedBitmap;
    }

    private IDictionary<string, System.Drawing.Image> ImagesByIdCache
    {
      get
      {
        if (this.m_ImagesByIdCache == null)
          this.m_ImagesByIdCache = new Dictionary<string, System.Drawing.Image>();
        return this.m_ImagesByIdCache;
      }
    }

    private CurrencyManager CurrencyManager
    {
      get
      {
        // This returns null unless the grid is bound through a BindingSource.
        BindingSource dataSource = this.DataGridView.DataSource as BindingSource;
        if (dataSource == null)
          return null;
        return dataSource.CurrencyManager;
      }
    }

    string ITableEditorColumn.Name
    {
      get
      {
        return this.Name;
      }
      set
      {
        this.Name = value;
      }
    }

    string ITableEditorColumn.HeaderText
    {
      get
      {
        return this.HeaderText;
      }
      set
      {
        this.HeaderText = value;
      }
    }

    string ITableEditorColumn.ToolTipText
    {
      get
      {
        return this.ToolTipText;
      }
      set
      {
        this.ToolTipText = value;
      }
    }
  }
}
