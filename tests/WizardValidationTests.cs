/*
 * Walks the plug-in's wizards into each input they refuse and checks the wording of the message
 * box that answers every refusal. Steps lines up the handlers for one run: the wizard's handler,
 * an optional condition-dialog handler and one OK press per expected message. Each test finishes
 * by cancelling and checks that the cancelled job left no result behind.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using ESECPlugIn;
using Reporter.CustomReports;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The checks the wizard pages make before they let the user go on, each answered with a
	/// message box that the test closes.
	/// </summary>
	public class WizardValidationTests : IDisposable
	{
		private readonly Workspace _Workspace = new Workspace();
		private readonly RecordingHost _Host = new RecordingHost();
		private readonly PlugInClass _Plugin = new PlugInClass();

		public WizardValidationTests()
		{
			_Plugin.Framework = _Host;
		}

		public void Dispose()
		{
			_Workspace.Dispose();
		}

		private static IWizardPage Page(Form wizard, int index)
		{
			return Ui.Field<IWizardPage[]>(wizard, "_Pages")[index];
		}

		/// <summary>
		/// There is one slot for the wizard, one more when a dialog handler is given, and one OK
		/// press per message. A dialog and 5 messages give 7 handlers; no dialog and 2 messages
		/// give 3.
		/// </summary>
		private static Action<Form>[] Steps(Action<Form> wizard, Action<Form> dialog, int messages)
		{
			Action<Form>[] steps = new Action<Form>[messages + (dialog == null ? 1 : 2)];
			steps[0] = wizard;
			int next = 1;
			if (dialog != null)
				steps[next++] = dialog;
			while (next < steps.Length)
				steps[next++] = Ui.Press("OK");
			return steps;
		}

		[Fact]
		public void ConditionDialogChecksTheValueByTheFieldsValidationMethod()
		{
			_Plugin.ItemId = "repPlugInDeviceUsage";
			DialogResult added = DialogResult.None;

			ModalDriver driver = Ui.Run(delegate { Ui.Call(_Plugin, "EventOnAction_NewCustomReport", (object)null); }, Steps(
				delegate (Form wizard)
				{
					Ui.Click(wizard, "Add...");
					Ui.Click(wizard, "Cancel");
				},
				delegate (Form dialog)
				{
					// Each pair is a field index and a value. The first five are each refused with
					// one message, and the last, 443 for the port field, is accepted and closes
					// the dialog with OK.
					string[][] cases = {
						new string[] { "0", "" }, new string[] { "0", "a.b" }, new string[] { "1", "" },
						new string[] { "4", "0" }, new string[] { "3", "70000" }, new string[] { "3", "443" } };
					foreach (string[] c in cases)
					{
						Ui.Field<ComboBox>(dialog, "cbFilterField").SelectedIndex = int.Parse(c[0]);
						Ui.Field<TextBox>(dialog, "edValue").Text = c[1];
						Ui.Click(dialog, "OK");
					}
					added = dialog.DialogResult;
				}, 5));

			// Texts[2] to Texts[6] are the five refusals, in the order of the cases.
			Assert.Contains("Please enter a value.", driver.Texts[2]);
			Assert.Contains("may not contain the character .", driver.Texts[3]);
			Assert.Contains("Please enter a value.", driver.Texts[4]);
			Assert.Contains("whole number greater than 0", driver.Texts[5]);
			Assert.Contains("port number from 1 to 65535", driver.Texts[6]);
			Assert.Equal(DialogResult.OK, added);
			Assert.Empty(_Host.Requests);
		}

		[Fact]
		public void PeriodPageRejectsAYearOutOfRangeAndAReversedRange()
		{
			_Workspace.Append(_Workspace.DataFile, "//tool[@toolId='repPlugInDeviceUsage']", ReportParamsTests.Filter7);
			_Plugin.ItemId = "filter7";
			UserControl appControl = new UserControl();
			appControl.CreateControl();
			string[] list = new string[0];

			ModalDriver driver = Ui.Run(delegate { list = _Plugin.GetInstantParamList("CustomDate", "", "DB_MSSQLSERVER", appControl); }, Steps(
				delegate (Form wizard)
				{
					IWizardPage page = Page(wizard, 0);
					Ui.Field<RadioButton>(page, "rbMonth").Checked = true;
					// 1899 is below the accepted year range, and a From date one day after the To
					// date is a reversed range. Each Finish is refused with one message.
					Ui.Field<TextBox>(page, "edYear").Text = "1899";
					Ui.Click(wizard, "Finish");
					Ui.Field<RadioButton>(page, "rbDateRange").Checked = true;
					Ui.Field<DateTimePicker>(page, "dtFromDate").Value = new DateTime(2024, 6, 2);
					Ui.Field<DateTimePicker>(page, "dtToDate").Value = new DateTime(2024, 6, 1);
					Ui.Click(wizard, "Finish");
					Ui.Click(wizard, "Cancel");
				}, null, 2));

			Assert.Contains("year from 1900 to 2100", driver.Texts[1]);
			Assert.Contains("start of the range must not be after its end", driver.Texts[2]);
			// list starts non-null, so null here shows that the cancelled wizard made the call
			// return null.
			Assert.Null(list);
		}

		[Fact]
		public void ScheduleIntervalMustFitItsUnitAndTheReportMustGoSomewhere()
		{
			_Plugin.ItemId = "repPlugInDeviceUsage";

			ModalDriver driver = Ui.Run(delegate { _Plugin.EventOnAction_NewScheduledDefaultReport(null); }, Steps(
				delegate (Form wizard)
				{
					Ui.Click(wizard, "Next >");
					IWizardPage time = Page(wizard, 1);
					Ui.Field<RadioButton>(time, "rbGenerateEvery").Checked = true;
					Ui.Field<DateTimePicker>(time, "dtStartDate").Value = DateTime.Today.AddDays(2);
					// Each pair is an interval and a unit index. 14 minutes, 24 hours and 366 days
					// fall outside their ranges, while 2 hours is accepted and moves on to the
					// delivery page.
					string[][] intervals = { new string[] { "14", "0" }, new string[] { "24", "1" }, new string[] { "366", "2" }, new string[] { "2", "1" } };
					foreach (string[] interval in intervals)
					{
						Ui.Field<TextBox>(time, "edInterval").Text = interval[0];
						Ui.Field<ComboBox>(time, "cbIntervalUnit").SelectedIndex = int.Parse(interval[1]);
						Ui.Click(wizard, "Next >");
					}
					// With both export and e-mail off, Finish is refused.
					Ui.Field<CheckBox>(Page(wizard, 2), "chkExport").Checked = false;
					Ui.Field<CheckBox>(Page(wizard, 2), "chkMail").Checked = false;
					Ui.Click(wizard, "Finish");
					Ui.Click(wizard, "Cancel");
				}, null, 4));

			for (int i = 1; i <= 3; i++)
				Assert.Contains("interval must be 15-59 minutes, 1-23 hours or 1-365 days", driver.Texts[i]);
			Assert.Contains("export the report, to send it by e-mail, or both", driver.Texts[4]);
			// After Cancel, no schedule has been saved.
			Assert.Null(_Workspace.Load(_Workspace.ScheduleFile).SelectSingleNode("//report"));
		}
	}
}
