using System.Diagnostics.CodeAnalysis;

namespace Vellalia.Windows.Forms
{
    /// <summary>
    /// Не универсальный интерфейс - делает объект доступным в формах, когда форма построена так, чтобы работать с бизнес-объектами
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1040:AvoidEmptyInterfaces")]
    internal interface IContextBound
	{
		/// <summary>
		/// Object the form works with; typed as object, so implementers cast it themselves.
		/// </summary>
		object Context { get; set; }
	}

    /// <summary>
    /// интерфейс, сопоставляющий класс и специальную конфигурацию
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1040:AvoidEmptyInterfaces")]
	internal interface IConfigurable
	{
		/// <summary>
		/// Configuration tied to the implementing class.
		/// </summary>
		IConfiguration Configuration { get; set; }
	}
	/// <summary>
	/// интерфейс, использующий ключ
	/// </summary>
    [SuppressMessage("Microsoft.Design", "CA1040:AvoidEmptyInterfaces")]
    internal interface ISupportsKey
	{
		/// <summary>
		/// Read-only key; callers cannot reassign it through this interface.
		/// </summary>
		string Key { get; }
	}
	/// <summary>
	/// интерфейс, использующий уникальный идентификатор
	/// </summary>
    [SuppressMessage("Microsoft.Design", "CA1040:AvoidEmptyInterfaces")]
    internal interface ISupportsIdentity
	{
		string UID { get; }
	}
}
