namespace Vellalia.Windows.Forms.Wizard
{
	/// <summary>
	/// Описатель дополнительного условия доходимости шага
	/// </summary>
	/// <typeparam name="T">Тип обращающегося объекта в методе</typeparam>
	/// <param name="obj">Экземпляр обращающегося объекта в методе</param>
	/// <param name="infoMessage">Сообщение при отрицательном результате</param>
	/// <returns>Возможность перехода</returns>
	public delegate bool TaskRunPredicate<T>(T obj, out string infoMessage);

	/// <summary>
	/// Описатель действия, выполняемого при входе на шаг
	/// </summary>
	/// <typeparam name="T">Тип обращающегося объекта в методе</typeparam>
	/// <param name="obj">Экземпляр обращающегося объекта в методе</param>
	public delegate void TaskRunAction<T>(T obj);
}
