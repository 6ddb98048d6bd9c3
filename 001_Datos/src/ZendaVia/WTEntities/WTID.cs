/*
 * Stores scratch rows tied to the current session. Every WTID entity takes the session WTGUID from
 * TempSettings when it is built and stamps PTS when it is inserted. Rows can then be deleted per
 * session, or once they are more than 24 hours old. WTDIDList holds IDs with up to three
 * parameters. WTDNCTextFile holds text lines numbered per session. The generic lists join an
 * entity table to the session's WTDIDList rows. Compatibility views expose the session's rows
 * under the names IDList and NCTextFile. PartPicMetafileGeometry maps metafile geometry onto a
 * PartPic's reference and size fields.
 */
using System;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Linq;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
public abstract class WTID : WTDataBoundWithNoAutoKey
{

    // Member properties from context

    [DBFieldString] public string WTGUID { get; set; }

    [DBFieldDateTime] public DateTime PTS { get; set; }


    /// <summary>
    /// Tags the entity with the session that is active when it is built.
    /// </summary>
    public WTID()
    {
        WTGUID = TempSettings.GetInstance().WTGUID;
    }


    /// <summary>
    /// PTS records the insert time, which DBDeleteAllByOldPTS compares against.
    /// </summary>
    public override long DBInsert()
    {
        PTS = DateTime.Now;
        return base.DBInsert();
    }

    /// <summary>
    /// Deletes this session's rows first, then rows from any session that are older than 24 hours.
    /// </summary>
    public override void DBDeleteAll()
    {
        DBDeleteAllOfCurrentWTGUID();
        DBDeleteAllByOldPTS();
    }
    public void DBDeleteAllOfCurrentWTGUID()
    {
        // QuoteSQL doubles single quotes inside the literal, so O'x becomes O''x.
        DbCommand dbCmd = WTDP.GetCommand( string.Format( "DELETE  FROM {0} WHERE WTGUID = '{1}';", GetTableName(), QuoteSQL( WTGUID ) ) );
        WTDP.ExecuteNonQuery( dbCmd );
    }

    public void DBDeleteAllByOldPTS()
    {
        // Delete older sessions
        DateTime now = DateTime.Now;
        // The cutoff is 24 hours back, so a call at 10:00 removes rows stamped before 10:00 the
        // previous day. The shared query text names WTDIDList, and that name is swapped for this
        // table's name, so the same query serves both tables.
        string oldDate = Invariant.ToSQLString( now.AddHours( -1.0 * 24.0 ) );
        DbCommand dbCmd = WTDP.GetCommand( WTDP.GetQuery.S_OldWTID( oldDate ).Replace( "WTDIDList", GetTableName() ) );
        WTDP.ExecuteNonQuery( dbCmd );
    }

    /// <summary>
    /// Inserts on its own connection and transaction, and returns the affected row count rather
    /// than a key.
    /// </summary>
    public override long DBInsert( out int affected )
    {
        DbConnection conn = WTDP.GetConnection( true, false );
        DbTransaction transaction = conn.BeginTransaction();

        AssignValuesToInsertParameters();

        affected = WTDP.ExecuteNonQuery( InsertCommand, conn, transaction, true );
        WTDP.ReleaseConnection( conn );

        return affected;
    }

    /// <summary>
    /// The entries built here are used only to reach each table with the given provider.
    /// </summary>
    public static void ClearAllByOldTimeStamp( WTDataProvider wtdp )
    {     
        // Remove ID's (max one days old)
        var idListEntry = new WTDIDListEntry( wtdp, 0 );
        idListEntry.DBDeleteAllByOldPTS();

        var ncListEntry = new WTDNCTextFileEntry( wtdp );
        ncListEntry.DBDeleteAllByOldPTS();
    }

    public static void ClearAllByWTGUID( WTDataProvider wtdp )
    {
        // Remove WTID's of the current session
        var idListEntry = new WTDIDListEntry( wtdp, 0 );
        idListEntry.DBDeleteAllOfCurrentWTGUID();

        var ncListEntry = new WTDNCTextFileEntry(wtdp);
        ncListEntry.DBDeleteAllOfCurrentWTGUID();
    }



    /// <summary>
    /// Any real table called IDList or NCTextFile is dropped first. Each view then filters on the
    /// WTGUID present when it is created, so the view stays tied to that session.
    /// </summary>
    public static void CreateCompatibilityViews( WTDataProvider WTDP )
    {
        // Create the compatibility views to the WTID entry tables
        if( WTDP.TableMetaExists( "IDList", WTDataProvider.DbSchemaTarget.Tables ) )
        {
            WTDP.ExecuteNonQuery( "DROP TABLE IDList" );
        }
        WTDP.CreateView( "IDList", "SELECT ID, Param1 FROM WTDIDList WHERE WTGUID = '" + QuoteSQL( TempSettings.GetInstance().WTGUID ) + "'" );

        if( WTDP.TableMetaExists( "NCTextFile", WTDataProvider.DbSchemaTarget.Tables ) )
        {
            WTDP.ExecuteNonQuery( "DROP TABLE NCTextFile" );
        }
        WTDP.CreateView( "NCTextFile", 
            "SELECT Nr, TextLine FROM WTDNCTextFile WHERE WTGUID = '" + QuoteSQL( TempSettings.GetInstance().WTGUID ) + "'" );
    }

    /// <summary>
    /// Null passes through unchanged.
    /// </summary>
    internal static string QuoteSQL( string value )
    {
        return value == null ? null : value.Replace( "'", "''" );
    }
}

[DBTable( "WTDIDList", KeyName = "ID" )]
public class WTDIDListEntry : WTID
{

#region constructors

    public WTDIDListEntry() {}

    /// <summary>
    /// AppUserId is copied only when an application user is set.
    /// </summary>
    public WTDIDListEntry( WTDataProvider _wtdp, long _activeNr )
    {
        WTDP = _wtdp;
        ID = _activeNr;
        if(ZendaViaApplication.appUser != null)
        { AppUserId = ZendaViaApplication.appUser.AppUserId; }
    }
#endregion
    #region Member Properties

    [DBFieldLong]
    public long ID { get; set; }
    [DBFieldLong]
    public long AppUserId { get; set; }


    [DBFieldString]
    public string Param1 { get; set; }
    [DBFieldString]
    public string Param2 { get; set; }
    [DBFieldString]
    public string Param3 { get; set; }
    #endregion

}

[DBTable( "WTDNCTextFile", KeyName = "Nr" )]
public class WTDNCTextFileEntry : WTID
{

#region constructors

    public WTDNCTextFileEntry( WTDataProvider _wtdp )
    {
        WTDP = _wtdp;
    }
#endregion
    #region Member Properties

    [DBFieldInt]
    public int Nr { get; set; }

    [DBFieldString]
    public string TextLine { get; set; }
    #endregion

    /// <summary>
    /// Numbers lines within a session: if this session's highest Nr is 7, the new row gets 8.
    /// </summary>
    public override long DBInsert()
    {
        string keyName = GetKeyName();
        // Assign the next counter to the Nr.
        this.SetFieldOrPropertyValueByName( keyName, GetLastKey(false) + 1 );
        return base.DBInsert();
    }

    /// <summary>
    /// Restricts the maximum to the current WTGUID, so each session counts on its own.
    /// </summary>
    protected override DbCommand GetLastKeyCommand()
    {
        return WTDP.GetCommand( "SELECT Max(" + GetKeyName() + ") AS LastKey FROM " + GetTableName() + " WHERE WTGUID = '" + QuoteSQL( WTGUID ) + "';" );
    }
}

public class WTDIDListOfItems<T> : WTDataBoundList<T>
    where T : WTEntity, new()
{
#region constructors

    public WTDIDListOfItems( WTDataProvider wtdp ) : base( wtdp ) {}
#endregion
    #region Member Functions

    /// <summary>
    /// For a table T with key K, this yields the selected T rows in WTDIDList ID order.
    /// </summary>
    protected override string GetQuery()
    {
        WTEntity wtData = (WTEntity)GetItemInstance();
        
        return string.Format( "SELECT {0}.{1}, {2} FROM {0} INNER JOIN WTDIDList ON {0}.{1} = WTDIDList.ID " + 
            "WHERE WTDIDList.WTGUID = '{3}' ORDER BY WTDIDList.ID",
            wtData.GetTableName(), wtData.GetKeyName(), wtData.DBMeta.GetFieldsAsString("", false, true, null), WTID.QuoteSQL( TempSettings.GetInstance().WTGUID ) );
    }
    #endregion
}

public class WTDIDListOfTWDInToolList<T> : WTDIDListOfItems<T>
    where T : WTEntity, new()
{
#region constructors

    public WTDIDListOfTWDInToolList( WTDataProvider wtdp ) : base( wtdp ) {}
#endregion
    #region Member Functions

    /// <summary>
    /// Links entity to WTDIDList through the tool-list table: ToolNr matches the entity key, and
    /// ToolListNr matches WTDIDList.ID. Rows are ordered by list ID and then Pos. The Replace
    /// removes every " Nr," substring, so a bare Nr field is dropped. The qualified key stays,
    /// because it is preceded by a dot rather than a space.
    /// </summary>
    protected override string GetQuery()
    {
        WTEntity wtData = (WTEntity)GetItemInstance();
        ToolListTool te = new ToolListTool();

        return string.Format( "SELECT {0}.{1}, {2} FROM ({0} INNER JOIN {3} ON {0}.{1} = {3}.ToolNr) " + 
            "INNER JOIN WTDIDList ON WTDIDList.ID = {3}.ToolListNr " + 
                "WHERE WTDIDList.WTGUID = '{4}' ORDER BY WTDIDList.ID, {3}.Pos;",
            wtData.GetTableName(), wtData.GetKeyName(), 
            wtData.DBMeta.GetFieldsAsString("", false, false, null), te.GetTableName(), WTID.QuoteSQL( TempSettings.GetInstance().WTGUID ) )
                .Replace( " Nr,", "" );
    }
#endregion
}

/// <summary>
/// Swaps axes: metafile X and width map to the PartPic's Z fields, and Y and height map to its X
/// fields. Setters write straight into the PartPic.
/// </summary>
public class PartPicMetafileGeometry : IMetafileGeometry
{
    protected PartPic ParentPartPic;

    public PartPicMetafileGeometry( PartPic parentPartPic )
    {
        ParentPartPic = parentPartPic;
    }

    public virtual float OriginX
    {
        get { return ParentPartPic.Ref1Z; }
        set { ParentPartPic.Ref1Z     = value; }
    }

    public virtual float OriginY
    {
        get { return ParentPartPic.Ref1X; }
        set { ParentPartPic.Ref1X = value; }
    }

    public virtual float Width
    {
        get { return ParentPartPic.Size1Z; }
        set { ParentPartPic.Size1Z = value; }
    }

    public virtual float Height
    {
        get { return ParentPartPic.Size1X; }
        set { ParentPartPic.Size1X = value; }
    }
}
}
