/*
 * Feeds the command-line parser argument arrays split at spaces, as a shell gives them, and checks
 * what it accepts and refuses. It also checks how an attributed data-bound class writes its
 * properties into command parameters. The nested Pic class exposes the protected assignment method
 * so that it can be called on a command that is never executed.
 */
using System;
using System.Data.Common;
using Datos.WTNT.Util;
using Mono.Data.Sqlite;
using Xunit;

namespace Datos.Tests.WTNT
{
	/// <summary>
	/// Rules of the framework (WTNT) that the programs and entities rest on.
	/// </summary>
	public class FrameworkRulesTests
	{
		[Fact]
		public void CommandLine_ValueWithSpacesAndShortNamesFillTheArguments()
		{
			WTAppArguments args = new WTAppArguments();

			// The path arrives split at its space into two items; the item without a switch is
			// joined to the previous value with one space, giving back "c:\LanriNor
			// 2007\LanriNor.mde".
			bool ok = CommandLineParser.Parser.ParseArguments_withSpaces(
				new[] { "/w:c:\\LanriNor", "2007\\LanriNor.mde", "-u:Admin", "/culture:de-DE" }, args);

			Assert.True(ok);
			Assert.Equal("c:\\LanriNor 2007\\LanriNor.mde", args.dbpath);
			Assert.Equal("Admin", args.user);
			Assert.Equal("de-DE", args.culture);
		}

		[Fact]
		public void CommandLine_UnknownOrRepeatedArgumentIsRefused()
		{
			// These are refused in turn: an unknown switch, the same argument given by its short
			// name and its long name, and a value with no switch before it.
			Assert.False(CommandLineParser.Parser.ParseArguments_withSpaces(new[] { "/x:1" }, new WTAppArguments()));
			Assert.False(CommandLineParser.Parser.ParseArguments_withSpaces(new[] { "/u:A", "/user:B" }, new WTAppArguments()));
			Assert.False(CommandLineParser.Parser.ParseArguments_withSpaces(new[] { "c:\\db.mde" }, new WTAppArguments()));
		}

		[DBTable("Pics", KeyName = "Nr")]
		public class Pic : WTDataBound
		{
			[DBFieldInt] public int Nr { get; set; }
			[DBFieldString] public string Name { get; set; }
			[DBFieldBLOB] public byte[] Picture { get; set; }

			public void AssignTo(DbCommand cmd) { AssignValuesToCommandParameters(cmd); }
		}

		[Fact]
		public void DataBound_NullAndEmptyBlobAreSentAsDBNull()
		{
			Pic pic = new Pic { Nr = 7, Name = null, Picture = new byte[0] };
			SqliteCommand cmd = new SqliteCommand("UPDATE Pics SET Name = @Name, Picture = @Picture WHERE Nr = @Nr");
			// The parameters are pre-filled with "old" and 0, so the assertions show the values
			// were overwritten and not left in place.
			cmd.Parameters.Add(new SqliteParameter("@Name", "old"));
			cmd.Parameters.Add(new SqliteParameter("@Picture", "old"));
			cmd.Parameters.Add(new SqliteParameter("@Nr", 0));

			pic.AssignTo(cmd);

			Assert.Equal(DBNull.Value, cmd.Parameters["@Name"].Value);
			// An empty byte array counts the same as null and is sent as DBNull, while Nr 7 goes
			// through unchanged.
			Assert.Equal(DBNull.Value, cmd.Parameters["@Picture"].Value);
			Assert.Equal(7, cmd.Parameters["@Nr"].Value);
		}
	}
}
