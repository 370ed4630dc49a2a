using Xunit;

namespace SmsPress.Tests
{
	/// <summary>
	/// The program's managers are single shared instances over one database: tests that use them
	/// run one at a time.
	/// </summary>
	[CollectionDefinition("Database", DisableParallelization = true)]
	public class DatabaseCollection
	{
	}
}
