using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Ixvivex.Core.Utilities
{
	public static class ExtensionMethods
	{
    /// <summary>
    /// Reads the attribute from the enum field named by the value, and returns null when the field
    /// lacks it. First() throws for values with no named member, such as combined flags.
    /// </summary>
    public static TAttribute GetAttribute<TAttribute>(this Enum enumValue) where TAttribute : Attribute
    {
      return enumValue.GetType().GetMember(enumValue.ToString()).First().GetCustomAttribute<TAttribute>();
    }

	  /// <summary>
	  /// Runs the action on each item in order and returns how many items were visited. An
	  /// exception from the action stops the loop.
	  /// </summary>
	  public static int Apply<T>(this IEnumerable<T> enumerable, Action<T> action)
		{
			if (enumerable == null)
			{
				throw new ArgumentNullException("enumerable");
			}
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}
			int result = 0;
			foreach (T item in enumerable)
			{
				result++;
				action(item);
			}
			return result;
		}

		/// <summary>
		/// Runs synchronously on the owner thread when marshalling is needed, otherwise inline on
		/// the caller's thread.
		/// </summary>
		public static void InvokeSafe(this ISynchronizeInvoke control, Action action)
		{
			if (control.InvokeRequired)
			{
				control.Invoke(action, new object[] { });
			}
			else
			{
				action();
			}
		}

		/// <summary>
		/// Very rudimentary check if the system event is still in a good state: It still has 
		/// an event handler attached. My hope is that the EventHandler does not get set to null 
		/// (which still is possible with a second thread) 
		/// but that's a system thing we could not fix with a library method.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="eventHandler"></param>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public static void InvokeSafe<T>(this EventHandler<T> eventHandler, object sender, T e) where T : EventArgs
		{
			EventHandler<T> localEventHandler = eventHandler;

			if (localEventHandler != null)
			{
				localEventHandler(sender, e); 
			}
		}

		/// <summary>
		/// A more robust version of an InvokeSafe method: Iterate over all the 
		/// event handlers and provide the possibility to react with the exception
		/// to any of the subscribers if it failed.
		/// </summary>
		/// <typeparam name="TEventArgs"></typeparam>
		/// <param name="eventHandler"></param>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <param name="exceptionHandler"></param>
		public static void InvokeSafe<TEventArgs>(this EventHandler<TEventArgs> eventHandler, object sender, TEventArgs e, Func<EventHandler<TEventArgs>, Exception, bool> exceptionHandler) where TEventArgs : EventArgs
		{
			if (exceptionHandler == null)
			{
				throw new ArgumentNullException("exceptionHandler");
			}
			EventHandler<TEventArgs> eventHandlerLocal = eventHandler;
			if (eventHandlerLocal != null)
			{
				// Each subscriber is called on its own, so one failure can be handled without
				// skipping the rest.
				Delegate[] delegates = eventHandlerLocal.GetInvocationList();

				foreach (EventHandler<TEventArgs> item in delegates)
				{
					try
					{
						item(sender, e);
					}
					catch (Exception exception)
					{
						// if exception handler returns true, continue, stop processing if it returns false
						if (exceptionHandler(item, exception) == false)
						{
							break;
						}
					}
				}
			}
		}

		public static void BeginInvokeSafe(this ISynchronizeInvoke control, Action action)
		{
			if (control.InvokeRequired)
			{
				// Queues the action on the owner thread and returns without waiting for it.
				control.BeginInvoke(action, new object[] { });
			}
			else
			{
				action();
			}
		}

		/// <summary>
		/// Fires the event handler asynchronously by iterating over all the delegates and calling 
		/// BeginInvoke on them. If one Invoke fails with an exception not all other EventHandlers
		/// are called anymore. This way it's guaranteed that all of them are at least called and
		/// can do their work.
		/// </summary>
		/// <typeparam name="TEventArgs"></typeparam>
		/// <param name="eventHandler"></param>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public static void BeginInvokeSafe<TEventArgs>(this EventHandler<TEventArgs> eventHandler, object sender, TEventArgs e) where TEventArgs : EventArgs
		{
			EventHandler<TEventArgs> eventHandlerLocal = eventHandler;
			if (eventHandlerLocal != null)
			{
				Delegate[] delegates = eventHandlerLocal.GetInvocationList();

				foreach (EventHandler<TEventArgs> item in delegates)
				{
					// Each subscriber runs on a thread-pool thread through delegate BeginInvoke.
					// The state array holds only the handler, so an exception is collected by
					// EndInvoke and then dropped.
					item.BeginInvoke(sender, e, AsyncEventCallCompleted<TEventArgs>, new object[] { item });
				}
			}
		}

		public static void BeginInvokeSafe<TEventArgs>(this EventHandler<TEventArgs> eventHandler, object sender, TEventArgs e, Action<EventHandler<TEventArgs>, Exception> exceptionHandler) where TEventArgs : EventArgs
		{
			if (exceptionHandler == null)
			{
				throw new ArgumentNullException("exceptionHandler");
			}
			EventHandler<TEventArgs> eventHandlerLocal = eventHandler;
			if (eventHandlerLocal != null)
			{
				Delegate[] delegates = eventHandlerLocal.GetInvocationList();

				foreach (EventHandler<TEventArgs> item in delegates)
				{
					// The second array element carries the exception handler.
					// AsyncEventCallCompleted detects it by the array length of 2.
					item.BeginInvoke(sender, e, AsyncEventCallCompleted<TEventArgs>, new object[] { item, exceptionHandler });
				}
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread, as does any custom exception handler. EndInvoke must be
		/// called here to observe what the subscriber threw.
		/// </summary>
		private static void AsyncEventCallCompleted<TEventArgs>(IAsyncResult asyncResult) where TEventArgs : EventArgs
		{
			var invokerSignatureWithCustomExceptionHandler = asyncResult.AsyncState as object[];
			if (invokerSignatureWithCustomExceptionHandler != null)
			{
				var invoker = invokerSignatureWithCustomExceptionHandler[0] as EventHandler<TEventArgs>;
				if (invoker != null)
				{
					Action<EventHandler<TEventArgs>, Exception> customExceptionHandler = null;
					if (invokerSignatureWithCustomExceptionHandler.Length == 2)
					{
						customExceptionHandler = invokerSignatureWithCustomExceptionHandler[1] as Action<EventHandler<TEventArgs>, Exception>;
					}
					try
					{
						// Rethrows anything the subscriber threw.
						invoker.EndInvoke(asyncResult);
					}
					catch (Exception exception)
					{
						if (customExceptionHandler != null)
							customExceptionHandler(invoker, exception);
					}
				}
			}
		}
	}
}
