/*
 * Receives Recordset event callbacks through the RecordsetEvents interface and passes each one on
 * to a matching public delegate field. Each forwarding method checks its own delegate and does
 * nothing when it is null, so a caller subscribes by assigning that field and unsubscribes by
 * setting it back to null. Parameters passed by ref, such as adStatus and fMoreData, reach the
 * delegate by reference, so a value the handler writes is what the callback's caller sees
 * afterwards.
 */
using System.Runtime.InteropServices;
using System;

namespace ADODB
{
	/// <summary>
	/// With no class interface of its own, COM callers reach this object only through the
	/// RecordsetEvents interface it implements, and the type is hidden in the type library.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), ComVisible(true), TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class RecordsetEvents_SinkHelper : RecordsetEvents
	{
		/// <summary>
		/// There is one delegate per event, and each stays null until assigned; a null field makes
		/// its forwarding method a no-op.
		/// </summary>
		public RecordsetEvents_WillChangeFieldEventHandler m_WillChangeFieldDelegate;

		public RecordsetEvents_FieldChangeCompleteEventHandler m_FieldChangeCompleteDelegate;

		public RecordsetEvents_WillChangeRecordEventHandler m_WillChangeRecordDelegate;

		public RecordsetEvents_RecordChangeCompleteEventHandler m_RecordChangeCompleteDelegate;

		public RecordsetEvents_WillChangeRecordsetEventHandler m_WillChangeRecordsetDelegate;

		public RecordsetEvents_RecordsetChangeCompleteEventHandler m_RecordsetChangeCompleteDelegate;

		public RecordsetEvents_WillMoveEventHandler m_WillMoveDelegate;

		public RecordsetEvents_MoveCompleteEventHandler m_MoveCompleteDelegate;

		public RecordsetEvents_EndOfRecordsetEventHandler m_EndOfRecordsetDelegate;

		public RecordsetEvents_FetchProgressEventHandler m_FetchProgressDelegate;

		public RecordsetEvents_FetchCompleteEventHandler m_FetchCompleteDelegate;

		/// <summary>
		/// This class only sets the cookie to zero and never reads or changes it, so any other
		/// value comes from code that assigns the public field.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// When a delegate is set, adStatus is passed on by reference, so a status the handler
		/// assigns is returned to the caller when this method ends.
		/// </summary>
		public void WillChangeField(int cFields, object Fields, ref EventStatusEnum adStatus, Recordset pRecordset)
		{
			if (m_WillChangeFieldDelegate != null)
			{
				m_WillChangeFieldDelegate.Invoke(cFields, Fields, ref adStatus, pRecordset);
			}
		}

		public void FieldChangeComplete(int cFields, object Fields, ADODB.Error pError, ref EventStatusEnum adStatus, Recordset pRecordset)
		{
			if (m_FieldChangeCompleteDelegate != null)
			{
				m_FieldChangeCompleteDelegate.Invoke(cFields, Fields, pError, ref adStatus, pRecordset);
			}
		}

		public void WillChangeRecord(EventReasonEnum adReason, int cRecords, ref EventStatusEnum adStatus, Recordset pRecordset)
		{
			if (m_WillChangeRecordDelegate != null)
			{
				m_WillChangeRecordDelegate.Invoke(adReason, cRecords, ref adStatus, pRecordset);
			}
		}

		public void RecordChangeComplete(EventReasonEnum adReason, int cRecords, ADODB.Error pError, ref EventStatusEnum adStatus, Recordset pRecordset)
		{
			if (m_RecordChangeCompleteDelegate != null)
			{
				m_RecordChangeCompleteDelegate.Invoke(adReason, cRecords, pError, ref adStatus, pRecordset);
			}
		}

		public void WillChangeRecordset(EventReasonEnum adReason, ref EventStatusEnum adStatus, Recordset pRecordset)
		{
			if (m_WillChangeRecordsetDelegate != null)
			{
				m_WillChangeRecordsetDelegate.Invoke(adReason, ref adStatus, pRecordset);
			}
		}

		public void RecordsetChangeComplete(EventReasonEnum adReason, ADODB.Error pError, ref EventStatusEnum adStatus, Recordset pRecordset)
		{
			if (m_RecordsetChangeCompleteDelegate != null)
			{
				m_RecordsetChangeCompleteDelegate.Invoke(adReason, pError, ref adStatus, pRecordset);
			}
		}

		public void WillMove(EventReasonEnum adReason, ref EventStatusEnum adStatus, Recordset pRecordset)
		{
			if (m_WillMoveDelegate != null)
			{
				m_WillMoveDelegate.Invoke(adReason, ref adStatus, pRecordset);
			}
		}

		public void MoveComplete(EventReasonEnum adReason, ADODB.Error pError, ref EventStatusEnum adStatus, Recordset pRecordset)
		{
			if (m_MoveCompleteDelegate != null)
			{
				m_MoveCompleteDelegate.Invoke(adReason, pError, ref adStatus, pRecordset);
			}
		}

		/// <summary>
		/// Both fMoreData and adStatus go through by reference, so a handler can change either one
		/// and the caller sees the new value.
		/// </summary>
		public void EndOfRecordset(ref bool fMoreData, ref EventStatusEnum adStatus, Recordset pRecordset)
		{
			if (m_EndOfRecordsetDelegate != null)
			{
				m_EndOfRecordsetDelegate.Invoke(ref fMoreData, ref adStatus, pRecordset);
			}
		}

		public void FetchProgress(int Progress, int MaxProgress, ref EventStatusEnum adStatus, Recordset pRecordset)
		{
			if (m_FetchProgressDelegate != null)
			{
				m_FetchProgressDelegate.Invoke(Progress, MaxProgress, ref adStatus, pRecordset);
			}
		}

		public void FetchComplete(ADODB.Error pError, ref EventStatusEnum adStatus, Recordset pRecordset)
		{
			if (m_FetchCompleteDelegate != null)
			{
				m_FetchCompleteDelegate.Invoke(pError, ref adStatus, pRecordset);
			}
		}

		/// <summary>
		/// The constructor is internal, so only code in the same assembly creates helpers. It
		/// starts with the cookie at zero and every delegate unset, so no event reaches a handler
		/// until a field is assigned.
		/// </summary>
		internal RecordsetEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_WillChangeFieldDelegate = null;
			m_FieldChangeCompleteDelegate = null;
			m_WillChangeRecordDelegate = null;
			m_RecordChangeCompleteDelegate = null;
			m_WillChangeRecordsetDelegate = null;
			m_RecordsetChangeCompleteDelegate = null;
			m_WillMoveDelegate = null;
			m_MoveCompleteDelegate = null;
			m_EndOfRecordsetDelegate = null;
			m_FetchProgressDelegate = null;
			m_FetchCompleteDelegate = null;
		}
	}
}
