// Stand-in for Mono.Data.Sqlite's SqliteException (Mono's SQLite binding not available here): what SqliteDatabase
// throws when SQLite reports an error.
using System;

namespace Mono.Data.Sqlite
{
	public class SqliteException : Exception
	{
		public SqliteException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
