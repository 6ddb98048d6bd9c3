using Datos.WTNT.Controls;
using Xunit;

namespace Datos.Tests.WTNT
{
	/// <summary>
	/// Rules of the WTNT search controls: how the criteria typed into a search form become the filter (the SQL WHERE
	/// condition and DataView.RowFilter) of its list, and how a typed text box parses.
	/// </summary>
	public class ControlsRulesTests
	{
		[Fact]
		public void Criteria_TextWithWildcardAndSelectedValueGiveTheWhereCondition()
		{
			var set = new DGVQueryCriteriaSet();
			Criterion ident = set.AddCriterion(new StringTextCriterion("Ident", "%"), false);
			var machine = (LimitedIntCriterion)set.AddCriterion(new LimitedIntCriterion("MachineNr"), true);
			int requests = 0;
			set.FilteringRequested += (s, e) => requests++;

			ident.Set("O'Mill*");
			machine.Set(5);
			Assert.Equal(" WHERE Ident LIKE 'O''Mill%' AND MachineNr=5", set.Query);

			machine.All = true;    // "all machines": no condition on MachineNr, and the list filters again at once
			Assert.Equal(" WHERE Ident LIKE 'O''Mill%'", set.Query);
			Assert.Equal(1, requests);
			ident.Set("O'Mill%");                         // the wildcard typed as itself
			Assert.Equal(" WHERE Ident LIKE 'O''Mill%'", set.Query);

			ident.Set("");
			Assert.Equal("", set.Query);
		}

		[Fact]
		public void Criteria_TextTheCriterionRefusesIsNoCondition()
		{
			var amount = new IntTextCriterion("Amount");
			amount.Set(">=10");
			Assert.Equal("Amount>=10", amount.SQLFilterString);
			Assert.Throws<System.ArgumentException>(() => amount.Set("ten"));
			Assert.Equal("", amount.SQLFilterString);
		}

		[Fact]
		public void Int32TypeTextBox_ParsesWholeNumbersOnly()
		{
			using (var box = new Int32TypeTextBox { Name = "txt_Length" })
			{
				box.Text = "42";
				Assert.True(box.ValueValidated());
				Assert.Equal(42, box.GetValue());

				box.Text = "4.2";
				Assert.False(box.ValueValidated());
				Assert.Null(box.GetValueAsObject());
				Assert.Equal("Wrong parameter: Length", Assert.Throws<TypedTextBoxException>(() => box.GetValue()).Message);
			}
		}
	}
}
