/*
 * Shows a three-level class picker as a modal dialog. Choosing an entry in the first-group list
 * fills the second-group list, and choosing a second group fills the class list. On load the form
 * fills the first list, then looks up the groups of the last committed class number kept in
 * AppUserSelections and reselects all three levels. OK or a double-click stores the chosen class
 * number, raises DataCommitted and passes the number to CallerObject; Cancel raises Cancelled and
 * passes 0. GetInstance hands out one shared form and detaches earlier subscribers each time it is
 * called.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;

namespace Datos.ZendaVia
{
public class ClassSearchBaseForm : WTForm
{
    private static readonly Logger log = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

    private IContainer components;
    protected Button btn_Cancel;
    protected Button btn_OK;
    protected ClassesListBox lbo_Classes;
    protected ClassGroups2ListBox lbo_ClassGroups2;
    protected ClassGroups1ListBox lbo_ClassGroups1;
    protected Label lbl_Lbos;

    /// <summary>
    /// Form shared by every GetInstance call until it is disposed.
    /// </summary>
    private static ClassSearchBaseForm instance;

#region event declarations

    public event EventHandler<SearchValueEventArgs<int>> DataCommitted;
    public event EventHandler Cancelled;

#endregion

    /// <summary>
    /// Holds SelClassNr, the last committed class, so the dialog can restore it the next time it
    /// loads.
    /// </summary>
    private AppUserSelections AppUserSel = AppUserSelections.GetInstance();

#region constructors

    /// <summary>
    /// Builds the controls only; the list boxes get no data provider here.
    /// </summary>
    protected ClassSearchBaseForm() { InitializeComponent(); }
    protected ClassSearchBaseForm( WTDataProvider wtdp, WTLanguage wtl ) : base( wtdp, wtl ) { InitializeInstance(); }

    /// <summary>
    /// InitializeComponent must run first because it creates the list boxes that are initialized
    /// next.
    /// </summary>
    private void InitializeInstance()
    {
        InitializeComponent();

        lbo_ClassGroups2.Initialize( WTDP );
        lbo_Classes.Initialize( WTDP );
        lbo_ClassGroups1.Initialize( WTDP );
    }
#endregion

    protected override void Dispose( bool disposing )
    {
        if( disposing && (components != null) )
        {
            components.Dispose();
        }
        base.Dispose( disposing );
    }

#region Windows Form Designer generated code

    private void InitializeComponent()
    {
        this.btn_Cancel = new Button();
        this.btn_OK = new Button();
        this.lbl_Lbos = new Label();
        this.lbo_Classes = new ClassesListBox();
        this.lbo_ClassGroups2 = new ClassGroups2ListBox();
        this.lbo_ClassGroups1 = new ClassGroups1ListBox();
        this.SuspendLayout();
        // 
        // btn_Cancel
        // 
        this.btn_Cancel.DialogResult = DialogResult.Cancel;
        this.btn_Cancel.Location = new Point( 549, 325 );
        this.btn_Cancel.Name = "btn_Cancel";
        this.btn_Cancel.Size = new Size( 75, 23 );
        this.btn_Cancel.TabIndex = 5;
        this.btn_Cancel.Tag = "/T";
        this.btn_Cancel.Text = "Cancel";
        this.btn_Cancel.UseVisualStyleBackColor = true;
        this.btn_Cancel.Click += new EventHandler( this.btn_Cancel_Click );
        // 
        // btn_OK
        // 
        this.btn_OK.Location = new Point( 468, 325 );
        this.btn_OK.Name = "btn_OK";
        this.btn_OK.Size = new Size( 75, 23 );
        this.btn_OK.TabIndex = 4;
        this.btn_OK.Tag = "/T";
        this.btn_OK.Text = "Select";
        this.btn_OK.UseVisualStyleBackColor = true;
        this.btn_OK.Click += new EventHandler( this.btn_OK_Click );
        // 
        // lbl_Lbos
        // 
        this.lbl_Lbos.AutoSize = true;
        this.lbl_Lbos.ForeColor = SystemColors.Highlight;
        this.lbl_Lbos.Location = new Point( 12, 9 );
        this.lbl_Lbos.Name = "lbl_Lbos";
        this.lbl_Lbos.Size = new Size( 46, 13 );
        this.lbl_Lbos.TabIndex = 0;
        this.lbl_Lbos.Tag = "/T";
        this.lbl_Lbos.Text = "lbl_Lbos";
        // 
        // lbo_Classes
        // 
        this.lbo_Classes.FormattingEnabled = true;
        this.lbo_Classes.Location = new Point( 424, 25 );
        this.lbo_Classes.Name = "lbo_Classes";
        this.lbo_Classes.Size = new Size( 200, 290 );
        this.lbo_Classes.TabIndex = 3;
        this.lbo_Classes.SelectedIndexChanged += new EventHandler( this.lbo_Classes_SelectedIndexChanged );
        this.lbo_Classes.DoubleClick += new EventHandler( this.lbo_Classes_DoubleClick );
        // 
        // lbo_ClassGroups2
        // 
        this.lbo_ClassGroups2.FormattingEnabled = true;
        this.lbo_ClassGroups2.Location = new Point( 218, 25 );
        this.lbo_ClassGroups2.Name = "lbo_ClassGroups2";
        this.lbo_ClassGroups2.Size = new Size( 200, 290 );
        this.lbo_ClassGroups2.TabIndex = 2;
        this.lbo_ClassGroups2.SelectedIndexChanged += new EventHandler( this.lbo_ClassGroups2_SelectedIndexChanged );
        // 
        // lbo_ClassGroups1
        // 
        this.lbo_ClassGroups1.FormattingEnabled = true;
        this.lbo_ClassGroups1.Location = new Point( 12, 25 );
        this.lbo_ClassGroups1.Name = "lbo_ClassGroups1";
        this.lbo_ClassGroups1.Size = new Size( 200, 290 );
        this.lbo_ClassGroups1.TabIndex = 1;
        this.lbo_ClassGroups1.SelectedIndexChanged += new EventHandler( this.lbo_ClassGroups1_SelectedIndexChanged );
        // 
        // ClassSearchBaseForm
        // 
        this.AcceptButton = this.btn_OK;
        this.AutoScaleDimensions = new SizeF( 6F, 13F );
        this.AutoScaleMode = AutoScaleMode.Font;
        this.CancelButton = this.btn_Cancel;
        this.ClientSize = new Size( 638, 363 );
        this.Controls.Add( this.lbl_Lbos );
        this.Controls.Add( this.lbo_Classes );
        this.Controls.Add( this.lbo_ClassGroups2 );
        this.Controls.Add( this.btn_Cancel );
        this.Controls.Add( this.lbo_ClassGroups1 );
        this.Controls.Add( this.btn_OK );
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximumSize = new Size( 817, 682 );
        this.MinimumSize = new Size( 364, 307 );
        this.Name = "ClassSearchBaseForm";
        this.Tag = "/T";
        this.Text = "Class search";
        this.Load += new EventHandler( this.ClassSearchBaseForm_Load );
        this.ResumeLayout( false );
        this.PerformLayout();
    }

#endregion

    #region Member Functions

    /// <summary>
    /// Builds a new form only when none exists or the old one is disposed. Otherwise it returns the
    /// same form with its lists as they were left. Both events are set to null so handlers from
    /// earlier callers no longer fire.
    /// </summary>
    public static ClassSearchBaseForm GetInstance( WTDataProvider wtdp, WTLanguage wtlang )
    {
        if( instance == null || instance.IsDisposed )
        {
            instance = new ClassSearchBaseForm( wtdp, wtlang );
        }

        instance.DataCommitted = null;
        instance.Cancelled = null;

        return instance;
    }

    /// <summary>
    /// The first-group list is filled before restoring, because the restore selects items in it.
    /// Focus is then put on OK.
    /// </summary>
    private void ClassSearchBaseForm_Load( object sender, EventArgs e )
    {
        if( ! IsDesignMode )
        {
            if( WTDP != null ) { lbo_ClassGroups1.ApplyData( new ClassGroups1List( WTDP ) ); }
            RestoreSavedClassNr();
            btn_OK.Select();
        }
    }


    /// <summary>
    /// With no first group selected, the second list is replaced by a list built with group number
    /// 0.
    /// </summary>
    protected virtual void lbo_ClassGroups1_SelectedIndexChanged( object sender, EventArgs e )
    {
        if( lbo_ClassGroups1.IsItemSelected )
        {
            lbo_ClassGroups2.ApplyData( ((ClassGroup1)lbo_ClassGroups1.SelectedItem).CG2List );
        }
        else
        {
            lbo_ClassGroups2.ApplyData( new ClassGroups2List( WTDP, 0 ) );
        }
    }

    /// <summary>
    /// Same cascade one level down: the selected second group supplies the class list, and no
    /// selection gives a list built with 0.
    /// </summary>
    protected virtual void lbo_ClassGroups2_SelectedIndexChanged( object sender, EventArgs e )
    {
        if( lbo_ClassGroups2.IsItemSelected )
        {
            lbo_Classes.ApplyData( ((ClassGroup2)lbo_ClassGroups2.SelectedItem).Classes );
        }
        else
        {
            lbo_Classes.ApplyData( new ClassesList( WTDP, 0 ) );
        }
    }

    /// <summary>
    /// Empty hook for derived forms.
    /// </summary>
    protected virtual void lbo_Classes_SelectedIndexChanged( object sender, EventArgs e ) {}


    protected void OnDataCommitted( int classNr )
    {
        if( DataCommitted != null )
        {
            DataCommitted( this, new SearchValueEventArgs<int>( classNr ) );
        }
    }

    protected void OnCancelled()
    {
        if( Cancelled != null )
        {
            Cancelled( this, null );
        }
    }


    /// <summary>
    /// selClassNr stays 0 when the dialog is aborted or no class is selected, so
    /// CallerObject.Update then gets 0. If class 42 is selected, 42 is saved to SelClassNr, sent
    /// with DataCommitted and passed to Update. SelectedValue must hold a boxed long for the cast
    /// to work.
    /// </summary>
    private void ApplyData( bool aborted )
    {
        long selClassNr = 0;

        if( ! aborted && lbo_Classes.IsItemSelected )
        {
            selClassNr = (long)lbo_Classes.SelectedValue;
            AppUserSel.SelClassNr = Convert.ToInt32( selClassNr );
            OnDataCommitted( (int)selClassNr );
        }
        else
        {
            OnCancelled();
        }
        
        if( CallerObject != null ) { CallerObject.Update( selClassNr ); }
    }

    /// <summary>
    /// Runs only for a saved number above 0. The query returns that class's second-group and
    /// first-group numbers.
    /// </summary>
    private void RestoreSavedClassNr()
    {
        int iSavedClassNr = AppUserSel.SelClassNr;

        if( iSavedClassNr > 0 )
        {

            string sSQLClassStructure;

            WTDataSet tmpWTDS;

            sSQLClassStructure = "SELECT Classes.Nr AS ClassNr, Classes.ClassGroup2Nr, ClassGroups2.ClassGroup1Nr " +
                        "FROM (Classes INNER JOIN ClassGroups2 ON ClassGroups2.Nr=Classes.ClassGroup2Nr) INNER JOIN ClassGroups1 " +
                            "ON ClassGroups2.ClassGroup1Nr=ClassGroups1.Nr " +
                        "WHERE Classes.Nr=@ClassNr;";

            QueryParametersDefinition[] qParamsDef = new QueryParametersDefinition[]
            {
                new QueryParametersDefinition(
                    "@ClassNr", System.Data.DbType.Int32, 0, "ClassNr", iSavedClassNr )
            };

            tmpWTDS = WTDP.OpenDataset( sSQLClassStructure, qParamsDef );

            try
            {
                log.Debug( "Loading datasources by saved ClassNr={0}", iSavedClassNr );

                // Levels are selected from the top down, so each change handler can load the next
                // list before its item is looked up.
                lbo_ClassGroups1.SetSelectedItemByNr( tmpWTDS.GetFieldValueAsInt( "ClassGroup1Nr" ) );
                lbo_ClassGroups2.SetSelectedItemByNr( tmpWTDS.GetFieldValueAsInt( "ClassGroup2Nr" ) );
                lbo_Classes.SetSelectedItemByNr( iSavedClassNr );
            }
            finally
            {
                // The dataset is disposed even if one of the selections throws.
                if( tmpWTDS != null ) { tmpWTDS.Dispose(); }
            }
        }
    }

#endregion

    private void btn_OK_Click(object sender, EventArgs e)
    {
        ApplyData( false );
        Close();
        DialogResult = DialogResult.OK;
    }

    private void btn_Cancel_Click(object sender, EventArgs e)
    {
        ApplyData( true );
        Close();
        DialogResult = DialogResult.Cancel;
    }
    
    /// <summary>
    /// A double-click on empty space, with no selected index, commits nothing.
    /// </summary>
    private void lbo_Classes_DoubleClick( object sender, EventArgs e )
    {
        if( lbo_Classes.SelectedIndex >= 0 )
        {
            btn_OK_Click( sender, e );
        }
    }
}
}
