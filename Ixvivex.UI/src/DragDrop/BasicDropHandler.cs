using System;
using System.Linq;
using Ixvivex.Core.Runtime.Commands;

namespace Ixvivex.UI.DragDrop
{
   /// <summary>
   /// Base implementation for all drop handlers.
   /// </summary>
   /// <typeparam name="TSource">Defines the supported source type of dragged objects.</typeparam>
   /// <typeparam name="TTarget">Defines the type of target object to drop to.</typeparam>
   public abstract class BasicDropHandler<TSource, TTarget> : IDropHandler
   {
      /// <summary>
      /// Defaults to 1; the constructor taking a command service does not set a priority, so it
      /// keeps 1.
      /// </summary>
      private readonly int m_Priority = 1;
      private readonly ICommandService m_CommandService;

      /// <summary>Key state masks indicating the shift key was pressed during a drag-and-drop operation</summary>
      public const int KeyStateShift = 0x04;
      /// <summary>Key state masks indicating the control key was pressed during a drag-and-drop operation</summary>
      public const int KeyStateCtrl = 0x08;
      /// <summary>Key state masks indicating the alt key was pressed during a drag-and-drop operation</summary>
      public const int KeyStateAlt = 0x20;
      /// <summary>Key state masks indicating the alt + ctrl key was pressed during a drag-and-drop operation</summary>
      public const int KeyStateAltCtrl = KeyStateAlt | KeyStateCtrl;

      /// <summary>
      /// Initializes a new Instance. This will set the priority to default (1).
      /// </summary>
      protected BasicDropHandler()
      {
      }
      /// <summary>
      /// Initializes a new Instance with the specified default priority.
      /// </summary>
      protected BasicDropHandler(int priority)
      {
         m_Priority = priority;
      }

      /// <summary>
      /// Only this constructor sets the command service; with the others CommandService returns
      /// null.
      /// </summary>
      protected BasicDropHandler(ICommandService commandService)
      {
         if (commandService == null)
         {
            throw new ArgumentNullException("commandService");
         }
         m_CommandService = commandService;
      }

      /// <summary>
      /// Checks if it is possible to drop <paramref name="dragDropData"/> at <paramref name="dropTarget"/> using the specified <paramref name="dragDropOperation"/>
      /// </summary>
      public virtual CanDragDropResult CanDrop(DropTarget dropTarget, DragDropOperation dragDropOperation, DragDropData dragDropData)
      {
         CheckParameterNull(dropTarget, dragDropOperation, dragDropData);
         return CanDragDropResult.CreateFromOperation(GetBestSupportedOperation(dragDropOperation, SupportedOperations));
      }
      /// <summary>
      /// Checks if the drop handler can handle to the specified type of objects.
      /// </summary>
      public virtual bool CanHandle(DropTarget dropTarget, DragDropOperation dragDropOperation, DragDropData dragDropData)
      {
         CheckParameterNull(dropTarget, dragDropOperation, dragDropData);

         // A null or empty payload is never handleable, whatever the target.
         if ((dragDropData.Data == null) || (!dragDropData.Data.Any()))
         {
            // this is not supported -- we have nothing to drop
            return false;
         }

         // check that the targeted object is the supported type
         if (dropTarget.Target is TTarget)
         {
            // check that the to be dragged objects are supported types
            return dragDropData.Data.All(data => data is TSource);
         }
         return false;
      }

      /// <summary>
      /// Performs the drop operation.
      /// </summary>
      public abstract void PerformDrop(DropTarget dropTarget, DragDropOperation dragDropOperation, DragDropData dragDropData);

      /// <summary>
      /// Gets the priority of this handler. The Platform will use the handler with the lowest priortiy.
      /// </summary>
      public int Priority
      {
         get { return m_Priority; }
      }

      #region Helpful methods for IDropListeners
      /// <summary>
      /// Returns the constant value in UIResources.DragDropOperations representing the "best" drag and drop operation supported, using the event's key state.
      /// </summary>
      /// <param name="dragDropOperation">the tag operation perfomed</param>
      protected DragDropOperations GetBestSupportedOperation(DragDropOperation dragDropOperation, DragDropOperations operations)
      {
         // Only operations both requested by the drag and supported by the handler are considered.
         DragDropOperations desiredOperation = dragDropOperation.Operation & operations;
         return EvaluateSupportedOperationFromKeyState(dragDropOperation, desiredOperation);
      }

      #region private methods
      private DragDropOperations EvaluateSupportedOperationFromKeyState(DragDropOperation dragDropOperation, DragDropOperations operations)
      {
         DragDropOperations bestOperation = DragDropOperations.None;

         // Order sets precedence: Copy, then Move, then Link, then Scroll, then the default. With
         // Ctrl and Shift held and both Copy and Move allowed, Copy wins.
         if (IsOperationKeyStateMatching(dragDropOperation, operations & DragDropOperations.Copy))
         {
            bestOperation = DragDropOperations.Copy;
         }
         else if (IsOperationKeyStateMatching(dragDropOperation, operations & DragDropOperations.Move))
         {
            bestOperation = DragDropOperations.Move;
         }
         else if (IsOperationKeyStateMatching(dragDropOperation, operations & DragDropOperations.Link))
         {
            bestOperation = DragDropOperations.Link;
         }
         else if (IsOperationKeyStateMatching(dragDropOperation, operations & DragDropOperations.Scroll))
         {
            bestOperation = DragDropOperations.Scroll;
         }
         else
         {
            DragDropOperations defaultOperation = DefaultOperation;
            // The default is used only if every flag of it is allowed; otherwise the result is
            // None.
            if ((operations & defaultOperation) == defaultOperation)
            {
               bestOperation = defaultOperation;
            }
         }
         return bestOperation;
      }

      private static bool IsOperationKeyStateMatching(DragDropOperation dragDropOperation, DragDropOperations operation)
      {
         bool result = false;
         int keyState = dragDropOperation.KeyState;
         // An operation masked to None, or holding several flags, matches no case and yields
         // false.
         switch (operation)
         {
            case DragDropOperations.Link:
               // Alt with or without Ctrl selects Link. With Alt and Ctrl both set (0x28) and Copy
               // allowed, Copy still wins because it is checked first.
               result = (keyState & KeyStateAltCtrl) == KeyStateAltCtrl || (keyState & KeyStateAlt) == KeyStateAlt;
               break;
            case DragDropOperations.Move:
               // Shift bit 0x04 alone decides Move; other modifiers do not block it.
               result = (keyState & KeyStateShift) == KeyStateShift;
               break;
            case DragDropOperations.Copy:
               result = (keyState & KeyStateCtrl) == KeyStateCtrl;
               break;
            case DragDropOperations.Scroll:
               result = true;
               break;
         }
         return result;
      }
      
      protected ICommandService CommandService
      {
         get { return m_CommandService; }
      }
      #endregion

      #region abstract
      /// <summary>
      /// Gets the id of the handlers instance. This identification is used to ignore specified drop handlers
      /// </summary>
      public virtual string Id
      {
         get
         {
            // Inherited attributes count, and exactly one is required; with none or several,
            // subclasses must override Id or this getter throws.
            object[] attributes = GetType().GetCustomAttributes(typeof(DropHandlerAttribute), true);
            if (attributes.Length == 1)
            {
               return ((DropHandlerAttribute) attributes[0]).Id;
            }
            throw new NotImplementedException(
               "Could not resolve Id from DropHandlerAttribute. Override this property and return the correct id.");
         }
      }

      /// <summary>
      /// Gets the default operation.
      /// </summary>
      public abstract DragDropOperations DefaultOperation { get; }
      /// <summary>
      /// Gets the supported operations.
      /// </summary>
      public abstract DragDropOperations SupportedOperations { get; }

      #endregion

      /// <summary>
      /// Throws an exception if one of the parameter is null
      /// </summary>
      protected static void CheckParameterNull(DropTarget dropTarget, DragDropOperation dragDropOperation, DragDropData dragDropData)
      {
         // Checked in argument order, so the first null argument names the exception.
         if (dropTarget == null)
         {
            throw new ArgumentNullException("dropTarget");
         }
         if (dragDropOperation == null)
         {
            throw new ArgumentNullException("dragDropOperation");
         }
         if (dragDropData == null)
         {
            throw new ArgumentNullException("dragDropData");
         }
      }
      #endregion
   }
}
