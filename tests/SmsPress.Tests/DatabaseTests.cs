/*
 * Builds a database in an older layout, runs the application's upgrade on it and checks what the
 * upgrade adds: the root group, the extra merge fields, the e-mail column and a wider recipient
 * key. It then checks that a second run adds no second group, and that the current database ends
 * with eleven merge fields.
 */
using System;
using Melbevik.SmsPress;
using Xunit;

namespace SmsPress.Tests
{
	/// <summary>
	/// Sharing the Database collection means no other class using the test database runs at the
	/// same time.
	/// </summary>
	[Collection("Database")]
	public class DatabaseTests
	{
		// A database from before contact groups: no group or signature tables, no e-mail, company
		// or notes, nine merge fields, and one recipient row per message and recipient id.
		private const string OlderSchema = @"
			CREATE TABLE T_CONTACT (ID INTEGER PRIMARY KEY AUTOINCREMENT, FIRST_NAME TEXT(15), LAST_NAME TEXT(15),
				NICK_NAME TEXT(15), MSISDN TEXT(15), custom_field_1 TEXT(15), custom_field_2 TEXT(15),
				custom_field_3 TEXT(15), custom_field_4 TEXT(15), custom_field_5 TEXT(15), Deleted BIT NOT NULL DEFAULT 0);
			CREATE TABLE T_CONTACT_MERGE_FIELD (ID INTEGER PRIMARY KEY, NAME TEXT(15), IS_CUSTOM BIT NOT NULL DEFAULT 0);
			INSERT INTO T_CONTACT_MERGE_FIELD VALUES (9, 'Mobile Number', 0);
			CREATE TABLE T_MESSAGE_MT_RECIPIENT (F_MESSAGE_MT_ID INT, F_RECIPIENT_ID INT, F_RECIPIENT_TYPE_ID INT);
			CREATE UNIQUE INDEX PrimaryKey ON T_MESSAGE_MT_RECIPIENT (F_MESSAGE_MT_ID, F_RECIPIENT_ID);";

		[Fact]
		public void StartUpgradesAnOlderDatabaseOnceAndLeavesTheShippedOneAlone()
		{
			TestDatabase.Create(OlderSchema);
			App.Instance.UpdateDatabase();

			// The upgrade creates group 1 as the root group named General Contacts, with parent 0.
			Assert.Equal("General Contacts", new DistributionRecipient(1).Name);
			Assert.Equal(0L, Convert.ToInt64(TestDatabase.Scalar("SELECT ParentGroup_Id FROM T_Group WHERE Group_Id = 1")));
			// The old schema held only merge field 9, so field 11 must come from the upgrade.
			Assert.Equal("Company", TestDatabase.Scalar("SELECT NAME FROM T_CONTACT_MERGE_FIELD WHERE ID = 11"));
			ContactRecipient contact = new ContactRecipient();
			contact.Msisdn = new Msisdn("447700900123");
			contact.Email = "ann@example.com";
			contact.Save();
			Assert.Equal("ann@example.com", TestDatabase.Scalar("SELECT Email FROM T_CONTACT WHERE ID = ?", contact.ID));
			TestDatabase.Scalar("INSERT INTO T_MESSAGE_MT_RECIPIENT VALUES (1, 1, 1)");
			// Both rows share a message and recipient id, which the old unique index forbade, so
			// this insert succeeds only after the upgrade has changed that key.
			TestDatabase.Scalar("INSERT INTO T_MESSAGE_MT_RECIPIENT VALUES (1, 1, 2)");

			App.Instance.UpdateDatabase();
			// A second upgrade keeps the single group row instead of adding the default group
			// again.
			Assert.Equal(1L, Convert.ToInt64(TestDatabase.Scalar("SELECT COUNT(*) FROM T_Group")));

			TestDatabase.Create();
			App.Instance.UpdateDatabase();
			// On the current database the upgrade leaves exactly eleven merge fields.
			Assert.Equal(11L, Convert.ToInt64(TestDatabase.Scalar("SELECT COUNT(*) FROM T_CONTACT_MERGE_FIELD")));
		}
	}
}
