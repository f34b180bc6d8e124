/*
 * Table editor that replaces the base grid with a GroupingDataGridView and passes grouping calls
 * and properties straight through to it. Its own row-style callback adds to the base row
 * parameters whether the row is a group row and the grouping grid itself, then runs the styles.
 * Group-button click and pre-paint events from the grid are raised again with this editor as the
 * sender.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.TableEditor.Grouping;
using Ixvivex.UI.TableEditor.Internal.Grouping;
using Ixvivex.UI.Workbench;

namespace Ixvivex.UI.TableEditor.Internal
{
    [TableEditor("ixvivex.ui.groupingTableEditor", "ixvivex.ui.tableEditor.internal", typeof(GroupingTableEditor))]
	internal class GroupingTableEditor
		: DefaultTableEditor
		, IGroupingTableEditor
	{
		private GroupingDataGridView m_GroupingDataGridView;

		public GroupingTableEditor()
		{}

		public GroupingTableEditor(
			IIconResourceService iconResourceService,
			ILabelDecoratorService labelDecoratorService,
			IToolbarFactory toolbarFactory,
			ILogProvider logProvider)
			: base(iconResourceService, labelDecoratorService, toolbarFactory, logProvider)
		{
		}

		/// <summary>
		/// Called from the base constructor before this class's constructor body, so the grid field
		/// is set once any constructor completes. Only the row-style callback is wired here, not a
		/// sort-error callback.
		/// </summary>
		protected override DataGridView CreateDataGradView()
		{
				m_GroupingDataGridView = new GroupingDataGridView()
				{
					RowStylePrePaintAction = ApplyRowStyle
				};

				m_GroupingDataGridView.GroupButtonClick += OnGroupButtonClick;
				m_GroupingDataGridView.GroupButtonPrePaint += OnGroupButtonPrePaint;

			return m_GroupingDataGridView;
		}

		/// <summary>
		/// Copies the incoming parameters. When a row index is among them, it adds the group-row
		/// flag for that index and the grid, so styles see the base parameters plus these two.
		/// </summary>
		private void ApplyRowStyle(IEnumerable<IParameter> parameters)
		{
			var parameterList = new List<IParameter>(parameters);

			int rowIndex;
			if (Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.rowIndex", out rowIndex))
			{
				parameterList.Add(new Parameter("ixvivex.ui.tableEditor.parameters.isGroupRow", m_GroupingDataGridView.Grouper.IsGroupRow(rowIndex)));
				parameterList.Add(new Parameter("ixvivex.ui.tableEditor.parameters.groupingGridView", m_GroupingDataGridView));
			}

			// ReSharper disable once LoopCanBeConvertedToQuery
			foreach (var rowStyle in RowStyles)
				rowStyle.ApplyStyle(parameterList);
		}
		
		public void SetGroupOn(string propertyName)
		{
			m_GroupingDataGridView.SetGroupOn(propertyName);
		}

		public void SetGroupOn(PropertyDescriptor propertyDescriptor)
		{
			m_GroupingDataGridView.SetGroupOn(propertyDescriptor);
		}

		public void RemoveGrouping()
		{
			m_GroupingDataGridView.RemoveGrouping();
		}

		public void RefreshGrouping()
		{
			m_GroupingDataGridView.RefreshGrouping();
		}

		public void ShowGroupButton(GroupButtonConfiguration configuration)
		{
			m_GroupingDataGridView.ShowGroupButton(configuration);
		}

		public event EventHandler GroupingChanged;

		/// <summary>
		/// Custom accessors keep each delegate at most once: adding a handler already in the
		/// invocation list is ignored, so a subscriber is called once per click however often it
		/// subscribes. Removing works as for a normal event.
		/// </summary>
		public event EventHandler<GroupButtonClickEventArgs> GroupButtonClick
		{
			add
			{
				// ensure single handler instances only ...
				if(m_GroupButtonClick == null ||
				   !m_GroupButtonClick.GetInvocationList().Contains(value))
				{
					m_GroupButtonClick += value;					
				}
			}

			remove
			{
				m_GroupButtonClick -= value;
			}
		}

		private void OnGroupButtonClick(object sender, GroupButtonClickEventArgs e)
		{
			InvokeGroupButtonClick(e);
		}

		private void InvokeGroupButtonClick(GroupButtonClickEventArgs e)
		{
			if (m_GroupButtonClick != null) m_GroupButtonClick(this, e);
		}

		/// <summary>
		/// Backing event for GroupButtonClick, raised only from within this class.
		/// </summary>
		private event EventHandler<GroupButtonClickEventArgs> m_GroupButtonClick;

		public event EventHandler<GroupButtonPrePaintEventArgs> GroupButtonPrePaint;

		private void OnGroupButtonPrePaint(object sender, GroupButtonPrePaintEventArgs e)
		{
			InvokeGroupButtonPrePaint(e);
		}

		public void InvokeGroupButtonPrePaint(GroupButtonPrePaintEventArgs e)
		{
			if(GroupButtonPrePaint != null) GroupButtonPrePaint(this, e);
		}

		public bool ShowGroupName
		{
			get { return m_GroupingDataGridView.ShowGroupName; }
			set { m_GroupingDataGridView.ShowGroupName = value; }
		}

		public bool ShowCount
		{
			get { return m_GroupingDataGridView.ShowCount; }
			set { m_GroupingDataGridView.ShowCount = value; }
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// GroupingTableEditor
			// 
			this.ResumeLayout(false);

		}
	}
}
