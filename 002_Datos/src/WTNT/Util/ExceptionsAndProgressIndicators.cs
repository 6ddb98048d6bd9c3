namespace Datos.WTNT.Util
{
#if LEFT_OUT_COPY
	/// WTException.
	/// Base exception class.

	[System.Runtime.InteropServices.ComVisible(false)]
	public class WTException : System.Exception
	{
		public WTException() : base("An error has occured") {}
		public WTException(string message) : base(message) {}
		/// <summary>
		/// The message is a format string filled from args, e.g. ("Part {0} missing", "A1") gives
		/// "Part A1 missing"; braces in the text that are not placeholders make string.Format throw
		/// a FormatException.
		/// </summary>
		public WTException(string message, params object[] args) : base(string.Format(message, args)) {}
		public WTException(string message, System.Exception innerException) : base(message, innerException) {}
		/// <summary>
		/// Serialization constructor, so the exception can be rebuilt when it is deserialized.
		/// </summary>
		public WTException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
	}
#endif

	/// WTItemNotFoundException
	/// Raised when an item (e.g. a WTPart or a reference designator) cannot be found.

	[System.Runtime.InteropServices.ComVisible(false)]
	public class WTItemNotFoundException : WTException
	{
		public WTItemNotFoundException() : base("Item not found") {}
		public WTItemNotFoundException(string message) : base(message) {}
		public WTItemNotFoundException(string message, System.Exception innerException) : base(message, innerException) {}
		public WTItemNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
	}

	/// WTRecordNotFoundException
	/// Raised when a record cannot be found.

	[System.Runtime.InteropServices.ComVisible(false)]
	public class WTRecordNotFoundException : WTItemNotFoundException
	{
		/// <summary>
		/// Derives from WTItemNotFoundException, so handlers that catch item-not-found also catch a
		/// missing record.
		/// </summary>
		public WTRecordNotFoundException() : base("Record not found") {}
		public WTRecordNotFoundException(string message) : base(message) {}
		public WTRecordNotFoundException(string message, System.Exception innerException) : base(message, innerException) {}
		public WTRecordNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
	}

	/// WTUserAbortException
	/// Raised when a user interaction is aborted or cancelled (e.g. in WTPartChooser.Show()).

	[System.Runtime.InteropServices.ComVisible(false)]
	public class WTUserAbortException : WTException
	{
		public WTUserAbortException() : base("User aborted the operation") {}
		public WTUserAbortException(string message) : base(message) {}
		public WTUserAbortException(string message, System.Exception innerException) : base(message, innerException) {}
		public WTUserAbortException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
	}

	/// WTCompException
	/// Raised when a dNotes operation fails (Associations, ComponentService(?), PartMasterCommands).

	[System.Runtime.InteropServices.ComVisible(false)]
	public class WTCompException : WTException
	{
		public WTCompException() : base("WTComp operation falied") {}
		public WTCompException(string message) : base(message) {}
		public WTCompException(string message, System.Exception innerException) : base(message, innerException) {}
		public WTCompException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
	}

	/// WTDataProviderException
	/// Raised when a dNotes operation fails (DataProviderClass).

	[System.Runtime.InteropServices.ComVisible(false)]
	public class WTDataProviderException : WTException
	{
		public WTDataProviderException() : base("WTDataProvider operation falied") {}
		public WTDataProviderException(string message) : base(message) {}
		public WTDataProviderException(string message, System.Exception innerException) : base(message, innerException) {}
		public WTDataProviderException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
	}

	/// WTWrongArgumentsException
	/// Raised when null or wrong arguments are provided.

	[System.Runtime.InteropServices.ComVisible(false)]
	public class WTWrongArgumentsException : WTException
	{
		/// <summary>
		/// There is no inner-exception constructor, so the cause of a wrong argument cannot be
		/// chained here.
		/// </summary>
		public WTWrongArgumentsException() : base("Wrong arguments provided") {}
		public WTWrongArgumentsException(string message) : base(message) {}
	}

	/// WT64BitLicenseCheckFailedException
	/// Raised when the license of WT64Bit is still missing.

	[System.Runtime.InteropServices.ComVisible(false)]
	public class WT64BitLicenseCheckFailedException : WTException
	{
		public WT64BitLicenseCheckFailedException() : base("64 bit license check failed") {}
		public WT64BitLicenseCheckFailedException(string message) : base(message) {}
	}

	/// WTRegistryException
	/// Raised when an error is detected during a Registry operation.

	[System.Runtime.InteropServices.ComVisible(false)]
	public class WTRegistryException : WTException
	{
		public WTRegistryException() : base("Registry operation failed") {}
		public WTRegistryException(string message) : base(message) {}
		public WTRegistryException(string message, System.Exception innerException) : base(message, innerException) {}
	}

	/// WTCOMInteropException
	/// Raised when an error is detected during a COM interop operation.

	[System.Runtime.InteropServices.ComVisible(false)]
	public class WTCOMInteropException : System.Exception
	{
		/// <summary>
		/// Derives directly from System.Exception and not from WTException, so a catch on
		/// WTException does not catch it.
		/// </summary>
		public WTCOMInteropException() : base("COMInterop operation failed") {}
		public WTCOMInteropException(string message) : base(message) {}
		public WTCOMInteropException(string message, System.Exception innerException) : base(message, innerException) {}
	}

	/// WTADOException
	/// Raised when an error is detected during an ADO(X) operation.

	[System.Runtime.InteropServices.ComVisible(false)]
	public class WTADOException : WTException
	{
		public WTADOException() : base("WT ADO(X) operation failed") {}
		public WTADOException(string message) : base(message) {}
		public WTADOException(string message, System.Exception innerException) : base(message, innerException) {}
	}


	/// DummyProgressIndicator

	[System.Runtime.InteropServices.ComVisible(false)]
	public class DummyProgressIndicator : IProgressIndicator, System.IDisposable
	{
		public DummyProgressIndicator() {}
		public virtual void Show() {}
		public virtual void Hide() {}
		public virtual void Init(int minValue, int maxValue, int step, int initValue) {}
		/// <summary>
		/// Shorthand for a range starting at zero with a step of one, e.g. Init(10) becomes Init(0,
		/// 10, 1, 0).
		/// </summary>
		public virtual void Init(int maxValue) {Init(0, maxValue, 1, 0);}
		/// <summary>
		/// How far one PerformStep moves the indicator.
		/// </summary>
		public virtual int Step { get; set; }
		public virtual void PerformStep() {}
		public virtual void PerformStep(string stepDescription) {}
		public virtual void SetText(string text) {}
		/// <summary>
		/// Dispose only calls Hide, so a using block hides the indicator on exit, including when an
		/// exception escapes; subclasses that override Hide get their own cleanup this way.
		/// </summary>
		public virtual void Dispose() {Hide();}
	}

	/// ProgressBarWithText
	/// A ProgressBar with a text carrier

	[System.Runtime.InteropServices.ComVisible(false)]
	public class ProgressBarWithText : ProgressBarIndicator
	{
		protected System.Windows.Forms.Control TextControl {get; set;}
		/// <summary>
		/// Leaves TextControl unset, so a derived class must assign it before Show, Hide or SetText
		/// are called.
		/// </summary>
		protected ProgressBarWithText() {}
		/// <summary>
		/// The text control is shown and hidden together with the bar and receives the SetText
		/// strings; it must not be null, because Show, Hide and SetText use it without a check.
		/// </summary>
		public ProgressBarWithText(System.Windows.Forms.ProgressBar pBar, System.Windows.Forms.Control textControl) : base(pBar)
		{
			TextControl = textControl;
		}
		public override void Show()
		{
			// The base bar is shown first, then the label, so both become visible together.
			base.Show();
			TextControl.Visible = true;
		}
		public override void Hide()
		{
			base.Hide();
			TextControl.Visible = false;
		}
		public override void SetText(string text)
		{
			TextControl.Text = text;
			// Refresh repaints the label at once, so the new text appears even while a long
			// operation keeps the message loop busy.
			TextControl.Refresh();
		}

	}

	/// WaitingProgressIndicator
	/// A dummy progress indicator that can be used to display the hourglass cursor appropriately, if no custom progress indicator is available

	[System.Runtime.InteropServices.ComVisible(false)]
	public class WaitingProgressIndicator : DummyProgressIndicator
	{
		/// <summary>
		/// Returns an indicator that is already shown, so the wait cursor is set before the caller
		/// starts work; disposing it calls Hide and restores the default cursor.
		/// </summary>
		public static WaitingProgressIndicator GetInstance()
		{
			WaitingProgressIndicator wpi = new WaitingProgressIndicator();
			wpi.Show();
			return wpi;
		}

		/// <summary>
		/// Only the cursor changes, so no controls are needed and this can stand in wherever an
		/// IProgressIndicator is expected but no visual indicator exists.
		/// </summary>
		public override void Show() {System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;}
		public override void Hide() {System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;}
		/// <summary>
		/// Range, step and text calls are ignored; only Show, Hide and Dispose have any effect on
		/// the cursor.
		/// </summary>
		public override void Init(int minValue, int maxValue, int step, int initValue) {}
		public override void Init(int maxValue) {}
		public override void PerformStep() {}
		public override void SetText(string text) {}
	}

	/// QueryParametersDefinition

	[System.Runtime.InteropServices.ComVisible(false)]
	public class QueryParametersDefinition
	{
		public string Name;
		public string ColumnName;
		public System.Data.DbType Type;
		public object Value;
		public int Length;
		public bool Required;
		/// <summary>
		/// ColumnName defaults to the parameter name, and Required starts false; Type and Length
		/// keep their defaults (zero) unless a typed constructor sets them.
		/// </summary>
		public QueryParametersDefinition(string name, object value)
		{
			Name = name;
			ColumnName = name;
			Value = value;
			Required = false;
		}
		/// <summary>
		/// Value stays null until a constructor that takes a value, or the caller, sets it.
		/// </summary>
		public QueryParametersDefinition(string name, System.Data.DbType type, int length) : this(name, null)
		{
			Type = type;
			Length = length;
		}
		public QueryParametersDefinition(string name, System.Data.DbType type, int length, object value) : this(name, type, length)
		{
			Value = value;
		}
		/// <summary>
		/// Use this form when the parameter name differs from the column it maps to; the other
		/// constructors assume they are the same.
		/// </summary>
		public QueryParametersDefinition(string name, System.Data.DbType type, int length, string columnName, object value) : this(name, type, length, value)
		{
			ColumnName = columnName;
		}
	}

}
