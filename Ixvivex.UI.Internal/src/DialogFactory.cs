/*
 * Builds dialogs as transient instances of extensions found in the registry. Dialogs that
 * implement IDialogInitialize get the context string and the product icon, and DialogCreated is
 * then raised for every dialog. The configuration overloads call the basic overload first and then
 * apply start position and auto-close. The adaptee overloads use the adaptee's runtime type name
 * as context and set a new adapter wrapping the adaptee as the dialog's Content. The simple dialog
 * helpers show a modal message dialog and dispose it.
 */
namespace Ixvivex.UI.Internal
{
  using System;
  using Core.Runtime;
  using Core.Utilities;
	using UI.Dialogs;

	/// <summary>
	/// The dialog factory, which creates the dialog and initializes some settings.
	/// </summary>
	[Component(typeof(IDialogFactory),
            typeof(DialogFactory),
            "ixvivex.ui.dialogFactory",
            "ixvivex.ui.internal",
            Name = OriginalName)]
	[UsedImplicitly]
	sealed class DialogFactory : IDialogFactory, IRuntimePart, IIdentifiable<string>, IComponentIdAware
  {
		#region Fields

		/// <summary>
		/// Also used as the component Name in the Component attribute, so both must stay a
		/// compile-time constant.
		/// </summary>
		private const string OriginalName = "Dialog Factory";
		private readonly IExtensionRegistry m_Registry;
	  private readonly IProduct m_Product;
	  /// <summary>
	  /// Null until the ComponentId setter runs once; Id returns this value.
	  /// </summary>
	  private string m_ComponentId;

	  #endregion

		#region Constructors

		///<param name="extensionRegistry">This is the workbench extension registry.</param>
    public DialogFactory(IExtensionRegistry extensionRegistry, IProduct product)
		{
		  m_Registry = extensionRegistry;
		  m_Product = product;		
		}
		
		#endregion 

		#region Create-Methods

		///<summary>
		///This creates a dialog with a specific context string.
		///</summary>
		///<param name="extensionId">The id of dialog extension </param>
		///<param name="context">The context string, can be null or empty.</param>
		public T CreateDialog<T>(string extensionId, string context) where T : IDialog
		{
		  // Each call builds a fresh transient dialog, so no instance is shared between callers.
		  T dialog = m_Registry.GetExtension(extensionId).BuildTransient<T>();
		  var dialogInitialize = dialog as IDialogInitialize;
		  if (dialogInitialize != null)
        {
		    // Dialogs that do not implement IDialogInitialize receive neither context nor icon.
		    dialogInitialize.Context = context;
          dialogInitialize.Icon = m_Product.Icon;
        }
      // The event fires before the configuration overload applies its settings, so handlers see
      // the dialog without the start position and auto-close values.
      OnDialogCreated(dialog);
		  return dialog;
		}
	  
	  public T CreateDialog<T>(string extensionId, string context, IDialogConfiguration cfg) where T : IDialog
	  {
	    // The configuration is read only when the dialog implements IDialogInitialize.
	    T dialog = CreateDialog<T>(extensionId, context);
      var dialogInitialize = dialog as IDialogInitialize;
	    if (dialogInitialize != null)
	    {
	      dialogInitialize.StartPosition = cfg.StartPosition;
	      dialogInitialize.AutomaticCloseOnButtonClick = cfg.AutomaticCloseOnButtonClick;
	    }
	    return dialog;
	  }

    public T CreateDialog<T>(string extensionId, object adaptee) where T : ICustomizableDialog
      {
          // The context is the adaptee's runtime type full name, e.g. an adaptee of type
          // System.String gives "System.String"; a null adaptee throws NullReferenceException at
          // GetType.
          var dialogControl = CreateDialog<T>(extensionId, adaptee.GetType().FullName);
          return CreateDialogAdapter(adaptee, dialogControl);
      }

    public T CreateDialog<T>(string extensionId, object adaptee, IDialogConfiguration cfg) where T : ICustomizableDialog
      {
          var dialog = CreateDialog<T>(extensionId, adaptee.GetType().FullName, cfg);
          return CreateDialogAdapter(adaptee, dialog);
      }

      public T CreateDialog<T>(object adaptee) where T : ICustomizableDialog
      {
          const string WorkbenchDialogExtensionId = "ixvivex.ui.workbench.internal.dialogs.dialog";
          var dialog = CreateDialog<T>(WorkbenchDialogExtensionId, adaptee.GetType().FullName);
          return CreateDialogAdapter(adaptee, dialog);
      }

      /// <summary>
      /// A new adapter is built per call; the cast throws InvalidCastException if that adapter does
      /// not implement IDialogAware.
      /// </summary>
      private T CreateDialogAdapter<T>(object adaptee,T customizableDialog) where T : ICustomizableDialog
      {
          var dialogAdapter = m_Registry.GetExtension("ixvivex.ui.dialogControlAdapter").BuildTransient<IAdapter>();
          dialogAdapter.Adapt(adaptee);
          customizableDialog.Content = (IDialogAware)dialogAdapter;
          return customizableDialog;
      }

      #endregion

      #region Simple Dialog Creation-Methods

      public void ShowErrorDialog(string title, string message, string context)
      {
          this.ShowSimpleDialog(title, message, context, MessageDialogStyle.Error);
      }

      public void ShowWarningDialog(string title, string message, string context)
      {
          this.ShowSimpleDialog(title, message, context, MessageDialogStyle.Warning);
      }

      public void ShowInformationDialog(string title, string message, string context)
      {
          this.ShowSimpleDialog(title, message, context, MessageDialogStyle.Information);
      }

      private void ShowSimpleDialog(string title, string message, string context, MessageDialogStyle style)
      {
          using (var dialog =
              this.CreateDialog<IMessageDialog>("ixvivex.ui.workbench.internal.dialogs.messageDialog", context))
          {
              dialog.Title = title;
              dialog.MessageText = message;
              // A one-element array holding the default ButtonType value.
              dialog.Buttons = new ButtonType[1];
              dialog.Style = style;
              // The using block disposes the dialog only after ShowModal returns.
              dialog.ShowModal();
          }
      }

      #endregion

      #region ComponentId

      public string ComponentId
      {
		  get
		  {
		    return m_ComponentId;
		  }
		  set
		  {
		    // First non-null assignment wins; any later assignment throws, even with the same
		    // value, while assigning null first leaves it unset.
		    if (m_ComponentId == null)
		    {
		      m_ComponentId = value;
		    }
		    else
		    {
		      throw new WriteOnceViolatedException("ComponentId");
		    }
		  }
	  }

      #endregion

      #region IRuntimePart stuff

      public string Id
	  {
		  get
		  {
        // Null until ComponentId has been assigned.
        return ComponentId;
		  }
	  }

      #endregion

      #region Events

      public event EventHandler<DialogCreatedEventArgs> DialogCreated;

      private void OnDialogCreated(IDialog dialog)
      {
          // Copying to a local keeps a handler that unsubscribes between check and call from
          // causing a null invocation.
          EventHandler<DialogCreatedEventArgs> handler = this.DialogCreated;
          if (handler != null)
          {
              handler(this, new DialogCreatedEventArgs(dialog));
          }
      }

      #endregion

  }
}
