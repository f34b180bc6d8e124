using System.Diagnostics.CodeAnalysis;

namespace Vellalia.Windows.Forms.Wizard
{
	/// <summary>
	/// Progress sink for a wizard task: set the maximum, then advance with Proceed and show
	/// messages with SetInfo.
	/// </summary>
	public interface ITaskProgress
	{
		void Proceed();
		void SetInfo(string msg);
		void SetMaximum(int value);
	}

	public interface IWizardTaskFacade
	{
		ITaskProgress Progress { get; }
	}

	/// <summary>
	/// Позволяет передать ссылку на основной объект: форму или объект отображения ( не диалог), или отображатель объекта.
	/// </summary>
    public interface ITaskAware
	{
		/// <summary>
		/// Settable so the host can inject the progress object into the task.
		/// </summary>
		ITaskProgress Progress { get; set; }
	}
}
