using System.Data;
using System.Collections.Generic;
using Ixvivex.Core.Contracts;

namespace Ixvivex.Persistence {
	public interface ISqlPersistable {
		/// <summary>
		/// Gibt die Anweisungen zurück, die zum Erstellen/Aktualisieren/Löschen und
		/// Wiederherstellen der Persistenten Objektes benötigt werden.
		/// </summary>
		/// <example>
		/// <code>UPDATE graph_objects SET update_counter = :update_counter,
		///         position = :position, size = :size, rotation = :rotation,
		///         last_update = :last_update WHERE id = :id
		/// </code>
		/// </example>
		/// <returns>Liste der Anweisungen.</returns>
		IEnumerable<string> InsertStatements { get; }
		/// <summary>
		/// Like InsertStatements: SQL with named parameters, as in the example above.
		/// </summary>
		IEnumerable<string> UpdateStatements { get; }
		void ConfigureDbCommand(IEnumerable<IDbCommand> commands);
		void AssignParameters(IEnumerable<IDbCommand> commands);

		bool AlwaysTransient { get; set; }
	}
}
