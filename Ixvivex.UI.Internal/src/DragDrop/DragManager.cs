/*
 * Packs dragged objects into a DragDropData. Each overload builds on the one with fewer arguments.
 * The simplest replaces every IConvertibleObject item with its ConvertedObject, the next appends
 * parameters, and the last records the widget as the drag source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.DragDrop;

namespace Ixvivex.UI.Internal.DragDrop
{
	class DragManager
	{
		internal DragDropData BuildDragDropData(IEnumerable<object> data)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			// Data is a deferred Select, so conversion happens whenever Data is enumerated, once
			// per enumeration, not here.
			return new DragDropData
			{
				Data = data.Select(ConvertDataIfApplicable)
			};
		}

		internal DragDropData BuildDragDropData(IEnumerable<object> data, IEnumerable<IParameter> parameters)
		{
			if (parameters == null)
			{
				throw new ArgumentNullException("parameters");
			}

			// data is checked for null inside this call, after parameters has already been
			// checked.
			var dragDropData = BuildDragDropData(data);
			dragDropData.Parameters.AddRange(parameters);
			return dragDropData;
		}

		internal DragDropData BuildDragDropData(IEnumerable<object> data, IEnumerable<IParameter> parameters, object widget)
		{
			var dragDropData = BuildDragDropData(data, parameters);
			// No null check on widget, so a null widget still yields a DragSource object.
			dragDropData.Source = new DragSource
			{
				Widget = widget
			};
			return dragDropData;
		}

		object ConvertDataIfApplicable(object o)
		{
			var convertibleObject = o as IConvertibleObject;
			if (convertibleObject != null)
			{
				return convertibleObject.ConvertedObject;
			}
			return o;
		}
	}
}
