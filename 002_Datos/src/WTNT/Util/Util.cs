using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Collections.Generic;

namespace Datos.WTNT.Util
{
#if LEFT_OUT_COPY
	[System.Runtime.InteropServices.ComVisible(false)]
	public static class WTThreading
	{
		public delegate void ThreadedProc();
		/// <summary>
		/// Blocks the caller until the new thread has finished, so the returned thread has already
		/// ended.
		/// </summary>
		private static Thread RunInAnotherThreadAndWait(ThreadedProc target)
		{
			Thread newThread = new Thread(target.Invoke);
			newThread.Start();
			newThread.Join();
			return newThread;
		}
		private static Thread RunInAnotherThread(ThreadedProc target)
		{
			Thread newThread = new Thread(target.Invoke);
			newThread.Start();
			return newThread;
		}
	}
#endif

	[System.Runtime.InteropServices.ComVisible(false)]
	public class WTAppExceptionHandler
	{
		public WTAppExceptionHandler(string errorMessage)
		{
			ErrorMessage = errorMessage;
		}

		private string ErrorMessage;
		public void OnUIThreadException(object sender, ThreadExceptionEventArgs t)
		{
			ProcessException(t.Exception);
		}
		/// <summary>
		/// Exceptions from other threads are wrapped before display, so the dialog shows the
		/// wrapper's message.
		/// </summary>
		public void OnNonUIThreadException(object sender, UnhandledExceptionEventArgs t)
		{
			ProcessException(new Datos.WTNT.Util.WTException("Non-UI thread exception occured: {0}", t.ExceptionObject));
		}
		public void ProcessException(Exception e)
		{
			// Starts as Cancel, so if the dialog itself fails neither branch below runs after the
			// fatal box.
			DialogResult result = DialogResult.Cancel;
			try
			{
				result = this.ShowThreadExceptionDialog(e);
			}
			catch
			{
				try
				{
					MessageBox.Show("Fatal Error", "Fatal Error", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Stop);
				}
				finally
				{
					// Exit is requested even if the fatal box throws.
					Application.Exit();
				}
			}

			if (result == DialogResult.Abort)
			{
				Application.Exit();
			}

			if (result == DialogResult.Yes)
			{
				Datos.WTNT.Util.Controls.CMessageBox errorMsgBox = new Datos.WTNT.Util.Controls.CMessageBox();
				errorMsgBox.BUT_OK = "OK";
				errorMsgBox.BUT_CANCEL = "=>Clipboard";

				// The Cancel button is relabelled "=>Clipboard"; choosing it copies the product
				// version followed by the full exception text.
				if (errorMsgBox.Show(e.ToString(), "Detailed Error:", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.Cancel)
					Clipboard.SetText(Application.ProductVersion.ToString() + "\n\n" + e.ToString());
			}
		}
		private DialogResult ShowThreadExceptionDialog(Exception e)
		{
			Datos.WTNT.Util.Controls.CMessageBox errorMsgBox = new Datos.WTNT.Util.Controls.CMessageBox();
			// The Yes and No captions are swapped, so the button shown as "Yes" returns No; the
			// switch maps it back to Yes, which the caller treats as "show details".
			errorMsgBox.BUT_YES = "No";
			errorMsgBox.BUT_NO = "Yes";
			errorMsgBox.BUT_CANCEL = "Abort";
			switch (errorMsgBox.Show(ErrorMessage + "\n\n" + e.Message + "\n\nDo you want to see further Information?",
										"Application error", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Stop))
			{
				case DialogResult.Cancel:
					return DialogResult.Abort;
				case DialogResult.No:
					return DialogResult.Yes;
			}
			// Any other answer, including the button shown as "No", means carry on without
			// details.
			return DialogResult.No;
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class WTOperationDeniedException : WTException
	{
		public string Subject;

		#region Constructors

		public WTOperationDeniedException()
			: base("Path not found")
		{
		}

		public WTOperationDeniedException(string message)
			: base(message)
		{
		}

		public WTOperationDeniedException(string message, string subject)
			: base(message)
		{
			this.Subject = subject;
		}

		public WTOperationDeniedException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		public WTOperationDeniedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		#endregion
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class ProgressBarIndicator : DummyProgressIndicator
	{
		protected ProgressBar progressBar;

		protected ProgressBarIndicator() {}
		public ProgressBarIndicator(ProgressBar pBar)
		{
			progressBar = pBar;
		}

		public override int Step
		{
			get { return progressBar.Step; }
			set { progressBar.Step = value; }
		}

		public override void Show()
		{
			progressBar.Visible = true;
		}

		public override void Hide()
		{
			progressBar.Visible = false;
		}

		/// <summary>
		/// initValue must lie between minValue and maxValue, or the progress bar throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public override void Init(int minValue, int maxValue, int step, int initValue)
		{
			progressBar.Minimum = minValue;
			progressBar.Maximum = maxValue;
			progressBar.Step = step;
			progressBar.Value = initValue;
		}

		public override void PerformStep()
		{
			progressBar.PerformStep();
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class ProgressFormIndicator : ProgressBarWithText
	{
		protected ProgressIndicatorForm progressForm;

		public ProgressFormIndicator()
		{
			progressForm = new ProgressIndicatorForm();
			this.TextControl = progressForm;
		}

		/// <summary>
		/// The progress window belongs to owner (none when null).
		/// </summary>
		public ProgressFormIndicator(Form owner) : this()
		{
			progressForm.Owner = owner;
		}

		public override int Step
		{
			get { return progressForm.prb_Process.Step; }
			set { progressForm.prb_Process.Step = value; }
		}

		public override void Show()
		{
			progressForm.Show();
			progressForm.Activate();
		}

		public override void Hide()
		{
			// Closing a modeless form disposes it, so each instance supports one Show and Hide
			// cycle.
			progressForm.Close();
		}

		public override void Init(int minValue, int maxValue, int step, int initValue)
		{
			this.progressForm.prb_Process.Minimum = minValue;
			this.progressForm.prb_Process.Maximum = maxValue;
			this.progressForm.prb_Process.Step = step;
			this.progressForm.prb_Process.Value = initValue;
		}

		public override void PerformStep()
		{
			this.progressForm.prb_Process.PerformStep();
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class ToolStripProgressBarIndicator : DummyProgressIndicator
	{
		private ToolStripProgressBar progressBar;

		public ToolStripProgressBarIndicator(ToolStripProgressBar pBar)
		{
			progressBar = pBar;
		}

		public override int Step
		{
			get { return progressBar.Step; }
			set { progressBar.Step = value; }
		}

		public override void Show()
		{
			progressBar.Visible = true;
		}

		public override void Hide()
		{
			progressBar.Visible = false;
		}

		public override void Init(int minValue, int maxValue, int step, int initValue)
		{
			progressBar.Minimum = minValue;
			progressBar.Maximum = maxValue;
			progressBar.Step = step;
			progressBar.Value = initValue;
		}

		public override void PerformStep()
		{
			progressBar.PerformStep();
		}
	}

#if LEFT_OUT_COPY
	/// <summary>
	/// All data lives in one table named "WTTable"; every member below reads or writes only that
	/// table.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class WTDataSet : IDisposable
	{
		public DataSet DataSet;
		public OleDbDataAdapter DataAdapter;

		public WTDataSet()
		{
			this.DataSet = new DataSet();
			this.DataAdapter = new OleDbDataAdapter();
		}

		public void FillDataset()
		{
			try
			{
				// Existing rows are cleared first so that a refill replaces the data instead of
				// appending to it.
				if (GetDefaultTable() != null && GetDefaultTable().Rows.Count > 0)
					GetDefaultTable().Clear();
				this.DataAdapter.Fill(this.DataSet, "WTTable");
			}
			catch (SystemException secondaryExcept)
			{
				throw new WTDataBoundException("Filling DataTable: an error has occured, root cause:\n\t" + secondaryExcept.Message, secondaryExcept);
			}
		}

		public virtual void FillDataset(DataTable dt)
		{
			try
			{
				// If "WTTable" exists, every table in the set is removed, not just that one; dt is
				// then renamed in place and filled with its own schema.
				if (this.DataSet.Tables.Contains("WTTable"))
					DataSet.Tables.Clear();
				dt.TableName = "WTTable";
				this.DataSet.Tables.Add(dt);
				this.DataAdapter.Fill(this.DataSet, "WTTable");
			}
			catch (SystemException secondaryExcept)
			{
				throw new WTDataBoundException("Filling DataTable: an error has occured, root cause:\n\t" + secondaryExcept.Message, secondaryExcept);
			}
		}

		public void Update()
		{
			this.DataAdapter.Update(this.DataSet, "WTTable");
		}

		public bool IsDefaultTableExists()
		{
			if (this.DataSet != null)
			{
				return DataSet.Tables.IndexOf("WTTable") > -1;
			}
			else
			{
				return false;
			}
		}
		public bool IsEmpty()
		{
			if ((GetDefaultTable() != null) && (GetDefaultTable().Rows.Count > 0))
				return false;
			else
				return true;
		}

		#region IDisposable Members

		public void Dispose()
		{
			this.DataSet.Dispose();
			this.DataAdapter.Dispose();
		}

		#endregion

		#region Get        FieldValue

		/// <summary>
		/// Reads the first row only; an empty table gives null. The table must exist, otherwise dt
		/// is null and Rows throws.
		/// </summary>
		public object GetFieldValue(string fieldName)
		{
			DataTable dt = GetDefaultTable();
			if (dt.Rows.Count > 0)
				return Datos.WTNT.Util.WTDataProvider.GetFieldValue(dt.Rows[0], fieldName);
			else
				return null;
		}

		public int GetFieldValueAsInt(string fieldName)
		{
			DataTable dt = GetDefaultTable();
			if (dt.Rows.Count > 0)
				return Datos.WTNT.Util.WTDataProvider.GetFieldValueAsInt(dt.Rows[0], fieldName);
			else
				return 0;
		}

		public bool GetFieldValueAsBool(string fieldName)
		{
			DataTable dt = GetDefaultTable();
			if (dt.Rows.Count > 0)
				return Datos.WTNT.Util.WTDataProvider.GetFieldValueAsBool(dt.Rows[0], fieldName);
			else
				return false;
		}

		/// <summary>
		/// An empty table gives the default DateTime, equal to DateTime.MinValue.
		/// </summary>
		public DateTime GetFieldValueAsDateTime(string fieldName)
		{
			DataTable dt = GetDefaultTable();
			if (dt.Rows.Count > 0)
				return Datos.WTNT.Util.WTDataProvider.GetFieldValueAsDateTime(dt.Rows[0], fieldName);
			else
				return new DateTime();
		}

		public float GetFieldValueAsFloat(string fieldName)
		{
			DataTable dt = GetDefaultTable();
			if (dt.Rows.Count > 0)
				return Datos.WTNT.Util.WTDataProvider.GetFieldValueAsFloat(dt.Rows[0], fieldName);
			else
				return 0;
		}

		public string GetFieldValueAsString(string fieldName)
		{
			DataTable dt = GetDefaultTable();
			if (dt.Rows.Count > 0)
				return Datos.WTNT.Util.WTDataProvider.GetFieldValueAsString(dt.Rows[0], fieldName);
			else
				return "";
		}

		public Int64 GetFieldValueAsLong(string fieldName)
		{
			DataTable dt = GetDefaultTable();
			if (dt.Rows.Count > 0)
				return Datos.WTNT.Util.WTDataProvider.GetFieldValueAsLong(dt.Rows[0], fieldName);
			else
				return 0;
		}

		public byte[] GetFieldValueAsByteArray(string fieldName)
		{
			DataTable dt = GetDefaultTable();
			if (dt.Rows.Count > 0)
				return Datos.WTNT.Util.WTDataProvider.GetFieldValueAsByteArray(dt.Rows[0], fieldName);
			else
				return new byte[0];
		}

		#endregion

		public DataRowCollection GetRows()
		{
			return GetDefaultTable().Rows;
		}
		public DataTable DefaultTable
		{
			get
			{
				return DataSet.Tables["WTTable"];
			}
		}
		public DataTable GetDefaultTable()
		{
			return this.DefaultTable;
		}

		public static WTDataSet BLOBLenDataSet(WTDataProvider wtdp, string tableName, string _BLOBFieldName, string descriptionFieldName1, string descriptionFieldName2, int BLOBSizeLimit, string wherePart)
		{
			string sqlSelectString = "SELECT {0}, {1}, {2} FROM {3} {4};";
			// An empty wherePart leaves out the WHERE clause entirely.
			sqlSelectString = string.Format(sqlSelectString, _BLOBFieldName, descriptionFieldName1, descriptionFieldName2, tableName, (wherePart == "" ? "" : "WHERE " + wherePart));

			WTDataSet ds = wtdp.OpenDataset(sqlSelectString);
			ds.DefaultTable.Columns.Add("BLOBLen", typeof(int));
			DataRowCollection drc = ds.GetRows();
			// Walks backwards because rows are removed during the loop; going forward would skip
			// the row after each removal.
			for (int i = drc.Count - 1; i > -1; i--)
			{
				drc[i]["BLOBLen"] = Datos.WTNT.Util.WTDataProvider.GetFieldValueAsByteArray(drc[i], _BLOBFieldName).Length;

				// Keeps only rows whose BLOB is larger than the limit: with a limit of 1024, a
				// 1024-byte row is removed and a 1025-byte row kept.
				if (Datos.WTNT.Util.WTDataProvider.GetFieldValueAsInt(drc[i], "BLOBLen") <= BLOBSizeLimit)
					drc.Remove(drc[i]);
			}
			return ds;
		}

		public void MergeRecords(DataTable dtFrom)
		{
			// Incoming values overwrite local changes, columns unknown to "WTTable" are ignored,
			// and the result is written back at once through the adapter.
			GetDefaultTable().Merge(dtFrom, false, MissingSchemaAction.Ignore);
			this.Update();
		}
	}
#endif
}
