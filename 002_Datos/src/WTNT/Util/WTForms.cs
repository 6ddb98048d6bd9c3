/*
 * Static helpers for WinForms screens. They bind and unbind controls through BindingFormatsList
 * and show message boxes whose header comes from WTLanguage, falling back to "Application error"
 * when no language is loaded. They store and restore window position, size and state as registry
 * values under a per-application, per-form key. They lock controls by level tags held in
 * Control.Tag, place forms on screen, wrap the file and folder dialogs, and turn licence-dependent
 * controls on or off. MainAppForm is static state that must be assigned before SuspendDrawing or
 * ResumeDrawing is called.
 */
using System.Runtime.InteropServices;
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.Win32;
using System.Data;

namespace Datos.WTNT.Util
{
 [ComVisible(false)]
 public static class WTForms
 {
    /// <summary>
    /// Window that receives the WM_SETREDRAW messages; SuspendDrawing and ResumeDrawing dereference
    /// it, so it must be set first.
    /// </summary>
    public static Form MainAppForm;
    
    /// <summary>
    /// formats is read in parallel with ctrls, so it needs at least ctrls.Count entries, or an
    /// IndexOutOfRangeException is thrown.
    /// </summary>
    public static void BindControls(BindingSource bindingSource, IList<Control> ctrls, string[] formats)
    {
      BindingFormatsList bf = new BindingFormatsList(ctrls.Count);
      for (int i = 0; i < ctrls.Count; i++)
      {
        // The data member name comes from the control's name. For example, a control named
        // "txt_PartName" binds to "PartName" with formats[i].
        bf.Add(new BindingFormat(GetDataSourceName(ctrls[i].Name), ctrls[i], formats[i]));
      }
      bf.Bind(bindingSource);
    }
    public static void BindControls(BindingSource bindingSource, IList<Control> ctrls)
    {
      BindingFormatsList bf = new BindingFormatsList(ctrls.Count);
      foreach (Control ctrl in ctrls)
      {
        // Same as the overload above, but every control uses the "G" format.
        bf.Add(new BindingFormat(GetDataSourceName(ctrl.Name), ctrl, "G"));
      }
      bf.Bind(bindingSource);
    }
    public static void BindControls(Object bindingSource, BindingFormat[] bindingFormats)
    {
      BindingFormatsList bf = new BindingFormatsList(bindingFormats);
      bf.Bind(bindingSource);
    }
    
    private static string GetDataSourceName(string ctrlName)
    {
      // Takes the part after the first underscore: "txt_Part_Name" yields "Part". A name with no
      // underscore has no element 1 and throws IndexOutOfRangeException.
      return ctrlName.Split(new char[] { '_' })[1];    }
    
    public static void UnBindControls(Control[] ctrls)
    {
      foreach (Control ctrl in ctrls)
      {
        // Removes every binding on the control, not only the ones added by BindControls.
        ctrl.DataBindings.Clear();
      }
    }
    public static void UnBindControls(BindingFormat[] bfs)
    {
      foreach (BindingFormat bf in bfs)
      {
        bf.Ctrl.DataBindings.Clear();
      }
    }
    
    public static DialogResult ShowErrorMessageBox(string message, WTLanguage wtlang)
    {
      // The header comes from the language object; the box shows only OK with an exclamation icon.
      return ShowErrorMessageBox(message, wtlang.GetMessageHeader());
    }
    public static DialogResult ShowErrorMessageBox(string message, string header)
    {
      return MessageBox.Show(message, header, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }
    
    public static DialogResult ShowResultMessageBox(string message, WTLanguage wtlang)
    {
      return ShowResultMessageBox(message, wtlang.GetMessageHeader());
    }
    public static DialogResult ShowResultMessageBox(string message, string header)
    {
      // Returns OK or Cancel, which callers such as DisplayErrorInfo test to decide whether to
      // continue.
      return MessageBox.Show(message, header, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
    }

    public static DialogResult ShowInfoMessageBox(string message, WTLanguage wtlang)
    {
      return ShowInfoMessageBox(message, wtlang.GetMessageHeader());
    }
    public static DialogResult ShowInfoMessageBox(string message, string header)
    {
      return MessageBox.Show(message, header, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    public static DialogResult ShowInfoOKCancelMessageBox(string message, string header)
    {
      return MessageBox.Show(message, header, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
    }

    public static DialogResult ShowWarningMessageBox(string message, WTLanguage wtlang)
    {
      return MessageBox.Show(message, wtlang.GetMessageHeader(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }
    
    public static void ErrorMsgBox(string errMsg)
    {
      // Uses the fixed header "Error" instead of a language-dependent one.
      MessageBox.Show(errMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }
    
    public static void DisplayErrorInfo(Exception ex)
    {
      // A lone exception gets a plain error box. Only when an inner exception exists is the user
      // asked whether to see the full chain and call stack.
      if (ex.InnerException == null)
      {
        string message = "An error has occured:\n" + ex.Message;
        string header = (WTApplication.WTLang != null) ? WTApplication.WTLang.GetMessageHeader() : "Application error";
        ShowErrorMessageBox(message, header);
        return;
      }
      string message2 = "An error has occured:\n" + ex.Message + "\n\nDo you want to see more information?";
      string header2 = (WTApplication.WTLang != null) ? WTApplication.WTLang.GetMessageHeader() : "Application error";
      DialogResult dr = ShowResultMessageBox(message2, header2);
      // Cancel ends here and shows nothing more.
      if (dr == DialogResult.OK)
      {
        DisplayExtErrorInfo(ex, true, true);
      }
    }
    
    public static void DisplayErrorInfo(Exception ex, bool displayInnerExceptionsAsWell, bool displayCallStack)
    {
      DisplayExtErrorInfo(ex, displayInnerExceptionsAsWell, displayCallStack);
    }

    public static void DisplayExtErrorInfo(Exception ex, bool displayInnerExceptionsAsWell, bool displayCallStack)
    {
      // With inner exceptions requested, the messages of the whole chain are joined; otherwise
      // only the outer message is shown.
      string message = displayInnerExceptionsAsWell ? GetInnerExceptionsMessages(ex) : ex.Message;
      // The stack trace is null for an exception that was never thrown, so it is appended only
      // when present.
      if (displayCallStack && ex.StackTrace != null)
      {
        message += "\n\nCall stack:\n" + ex.StackTrace;
      }
      string header = (WTApplication.WTLang != null) ? WTApplication.WTLang.GetMessageHeader() : "Application error"; 
      ShowErrorMessageBox(message, header);
    }
    private static string GetInnerExceptionsMessages(Exception ex)
    {
      // Works recursively, outermost message first, with a blank line between levels. For example,
      // outer "A" wrapping "B" gives "A\n\nB".
      string message = ex.Message;
      if (ex.InnerException != null)
      {
        return message + "\n\n" + GetInnerExceptionsMessages(ex.InnerException);
      }
      return message;
    }
    
    private static string GetWindowPosRegistryKey(string app, WTForm frm)
    {
      // For example, app "WT" and StorablePosAndSizeID "Main" give
      // HKEY_CURRENT_USER\Software\Datos\WT\WindowPos\Main. Forms that share an ID share the
      // stored values.
      return string.Format("{0}\\{1}\\WindowPos\\{2}", "HKEY_CURRENT_USER\\Software\\Datos", app, frm.StorablePosAndSizeID);
    }
    public static void SaveWindowPos(string app, WTForm frm)
    {
      string mdiString = string.Empty;
      // An MDI child's Location is relative to its parent's client area, so it is saved under
      // "mdiX"/"mdiY" and kept apart from top-level coordinates. GetSavedWindowPos reads the same
      // prefix.
      if (frm.MdiParent != null)
        mdiString = "mdi";
      
      Registry.SetValue(GetWindowPosRegistryKey(app, frm), mdiString + "X", frm.Location.X);
      Registry.SetValue(GetWindowPosRegistryKey(app, frm), mdiString + "Y", frm.Location.Y);
    }
    public static void SaveWindowSize(string app, WTForm frm)
    {
      Registry.SetValue(GetWindowPosRegistryKey(app, frm), "W", frm.Size.Width);
      Registry.SetValue(GetWindowPosRegistryKey(app, frm), "H", frm.Size.Height);
    }
    public static void SaveMaxWindowState(string app, WTForm frm)
    {
      // Stores the FormWindowState as its int value. GetSavedMaxWindowState casts it back.
      Registry.SetValue(GetWindowPosRegistryKey(app, frm), "S", (int)(frm.WindowState));
    }
    
    public static Point GetSavedWindowPos(string app, WTForm frm)
    {
      string key =GetWindowPosRegistryKey(app, frm);
      // The form's current location is the fallback if reading fails, because the empty catch
      // keeps these values.
      int x = frm.Location.X;
      int y = frm.Location.Y;
      string mdiString = string.Empty;
      
      if (frm.MdiParent != null)
        mdiString = "mdi";
      
      try
      {
        object obj = Registry.GetValue(key, mdiString + "X", short.MinValue);
        // Registry.GetValue returns null when the key itself does not exist; that case is mapped
        // to the short.MinValue marker.
        if (obj == null)
          x = short.MinValue;
        else
          x = (int) obj;
        
        obj = Registry.GetValue(key, mdiString + "Y", short.MinValue);
        if (obj == null)
          y = short.MinValue;
        else
          y = (int) obj;
      }
      catch {}
      // Only x is tested against the marker. Reaching it raises WTItemNotFoundException, which
      // callers must handle to fall back to a default placement.
      if (x == short.MinValue)
      {
        throw new WTItemNotFoundException("Location (X,Y) values haven't been ever saved for the form: " + frm.Name);
      }

      return new Point(x,y);
    }

    public static Size GetSavedWindowSize(string app, WTForm frm)
    {
      // The current size is both the registry default and the value kept if the read or the cast
      // fails.
      int wd = frm.Size.Width;
      int ht = frm.Size.Height;
      
      try
      {
        wd = (int) Registry.GetValue(GetWindowPosRegistryKey(app, frm), "W", wd);
        ht = (int) Registry.GetValue(GetWindowPosRegistryKey(app, frm), "H", ht);
      }
      catch {}
      
      // Don't let the form be reduced to less than the minimum allowed and
      // don't let it expand to more than the maximum allowed
      if (wd < frm.MinimumSize.Width) { wd = frm.MinimumSize.Width; }
      if (ht < frm.MinimumSize.Height) { ht = frm.MinimumSize.Height; }
      // A MaximumSize dimension of 0 means no limit in WinForms, so clamping happens only for
      // positive maxima. For example, saved width 300 with MinimumSize width 400 gives 400.
      if ((wd > frm.MaximumSize.Width) && (frm.MaximumSize.Width > 0)) { wd = frm.MaximumSize.Width; }
      if ((ht > frm.MaximumSize.Height) && (frm.MaximumSize.Height > 0)) { ht = frm.MaximumSize.Height; }

      return new Size(wd, ht);
    }
    public static FormWindowState GetSavedMaxWindowState(string app, WTForm frm)
    {
      FormWindowState windowState = FormWindowState.Normal;

      try
      {
        // Normal is the default when the value is absent, and the unboxed int converts directly to
        // the enum.
        windowState = (FormWindowState) Registry.GetValue(GetWindowPosRegistryKey(app, frm), "S", windowState);
      }
      catch {}
      
      // A saved Minimized state is turned into Normal, so a restored form never opens minimized.
      if (windowState != FormWindowState.Minimized)
        return windowState;
      else
        return FormWindowState.Normal;
    }
    
    /// <summary>
    /// -1 as upLevel means the root has no inherited lock level.
    /// </summary>
    public static void SetLocked(Control ctrl, int level) { SetLocked(ctrl, level, -1); }
    /// <summary>
    /// A control is locked when its lock level, from its own Tag or else inherited from its parent,
    /// exceeds level. For example, tag "L3" is locked at level 2 and unlocked at level 3. Controls
    /// with a level of 0 or less are left untouched.
    /// </summary>
    public static void SetLocked(Control ctrl, int level, int upLevel)
    {
      int lockLevel = getLockLevel(ctrl);
      if (lockLevel == -1) lockLevel = upLevel;
      
      bool lockState = (lockLevel - level > 0);
      
      // Children are processed before this control and receive its resolved level, so untagged
      // descendants inherit it.
      foreach (Control c in ctrl.Controls)
      {
        SetLocked(c, level, lockLevel);
      }

      if (lockLevel > 0)
      {
        if (ctrl is TextBox)
        {
          ((TextBox) ctrl).ReadOnly = lockState;
          return;
        }
        // This test runs before the ComboBox test, so a WTComboBox gets ReadOnly instead of
        // falling into the Enabled branch if it also derives from ComboBox.
        if (ctrl is Datos.WTNT.Controls.WTComboBox)
        {
          ((Datos.WTNT.Controls.WTComboBox) ctrl).ReadOnly = lockState;
          return;
        }
        if (ctrl is ComboBox)
        {
          ((ComboBox) ctrl).Enabled = !lockState;
          return;
        }
        if (ctrl is Button)
        {
          ((Button) ctrl).Enabled = !lockState;
          return;
        }
        if (ctrl is CheckBox)
        {
          ((CheckBox) ctrl).Enabled = !lockState;
          return;
        }
      }
    }
    private static int getLockLevel(Control ctrl)
    {
      // The lock level is the first Tag token starting with L (any case) whose remainder parses as
      // an Int16; tokens are split on spaces and '/'.
      if (ctrl.Tag == null)
        return -1;
      
      foreach (string tag in ctrl.Tag.ToString().Split(' ', '/'))
      {
        if (tag.ToUpper().StartsWith("L"))
        {
          try
          {
            // Trim('L') strips L from both ends. "X/L2" gives 2, while "LABEL" becomes "ABE",
            // fails to parse, and the search moves on to the next token.
            return Convert.ToInt16(tag.ToUpper().Trim('L'));
          }
          catch {}
        }
      }
      return -1;
    }

    public static void CenterOnScreen(Form form) 
    { 
      // Centers on the primary screen's full bounds, taskbar included, and not on the screen
      // holding the form.
      form.Left = (Screen.PrimaryScreen.Bounds.Width - form.Width) / 2; 
      form.Top = (Screen.PrimaryScreen.Bounds.Height - form.Height) / 2; 
    }

    public static void CenterByOwner(Form form)
    {
      if (form.Owner == null)
      {
        CenterOnScreen(form);
        return;
      }
      
      // After centering on the owner, FixPosition pulls the form back when the owner sits near a
      // screen edge.
      form.Left = form.Owner.Left + form.Owner.Width/2 - form.Width/2;
      form.Top = form.Owner.Top + form.Owner.Height/2 - form.Height/2;
      FixPosition(form);
    }
    /// <summary>
    /// Keeps at least half of the form inside the working area of the screen it is on. For example,
    /// a form with more than half its height below the bottom is moved up until its bottom edge
    /// meets the working area's bottom.
    /// </summary>
    public static void FixPosition(Form f)
    {
      Rectangle r = Screen.GetWorkingArea(f);
      if (f.Top > r.Bottom - f.Height/2)
      {
        f.Top = r.Bottom - f.Height;
      }
      // This runs after the bottom check, so a form taller than the working area ends up aligned
      // to the top.
      if (f.Top < r.Top)
      {
        f.Top = r.Top;
      }
      if (f.Left > r.Right - f.Width/2)
      {
        f.Left = r.Right - f.Width;
      }
      // More than half the form lies left of the working area, so its left edge is placed on that
      // area's left edge.
      if (f.Right < r.Left + f.Width/2)
      {
        f.Left = r.Left;
      }
    }
    
    public static void SuspendDrawing(Control control)
    {
      // WM_SETREDRAW with wParam 0 stops repainting of MainAppForm's window; it must be paired
      // with ResumeDrawing.
      NativeMethods.SendMessage(MainAppForm.Handle, (int)Enums.WM.WM_SETREDRAW, new IntPtr(0), IntPtr.Zero);
    }
    
    public static void ResumeDrawing(Control control) 
    {
      NativeMethods.SendMessage(MainAppForm.Handle, (int)Enums.WM.WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
      // Redrawing only resumes with wParam 1; the passed control is then refreshed to repaint what
      // changed meanwhile.
      control.Refresh();
    }

    public static string AskUserForSaveFilePath(string initialDir, string title, string filter)
    {
      SaveFileDialog dlgSave = new SaveFileDialog();
      dlgSave.AddExtension = true;
      return AskUserForFilePath(dlgSave, initialDir, title, filter);
    }
    public static string AskUserForSaveFilePath(string initialDir, string initialFileName, string title, string filter)
    {
      SaveFileDialog dlgSave = new SaveFileDialog();
      dlgSave.AddExtension = true;
      dlgSave.FileName = initialFileName;
      return AskUserForFilePath(dlgSave, initialDir, title, filter);
    }
    public static string AskUserForOpenFilePath(string initialDir, string title, string filter)
    {
      OpenFileDialog dlgOpen = new OpenFileDialog();
      dlgOpen.Multiselect = false;
      return AskUserForFilePath(dlgOpen, initialDir, title, filter);
    }
    public static string AskUserForOpenFilePath(string initialDir, string initialFileName, string title, string filter)
    {
      OpenFileDialog dlgOpen = new OpenFileDialog();
      dlgOpen.Multiselect = false;
      dlgOpen.FileName = initialFileName;
      return AskUserForFilePath(dlgOpen, initialDir, title, filter);
    }
    /// <summary>
    /// Cancelling does not return null: it throws WTUserAbortException, so callers must catch it to
    /// treat a cancel as a normal outcome.
    /// </summary>
    public static string AskUserForFilePath(FileDialog fd, string initialDir, string title, string filter)
    {
      fd.InitialDirectory = initialDir;
      fd.Filter = filter;
      fd.Title = title;
      if (fd.ShowDialog() == DialogResult.OK)
        return fd.FileName;
      else
        throw new WTUserAbortException("User cancelled file selection dialog");
    }
    public static string AskUserForFolderPath(Environment.SpecialFolder rootFolder, string title, string SelectedPath)
    {
      FolderBrowserDialog fbDlg = new FolderBrowserDialog();
      fbDlg.RootFolder = rootFolder;
      fbDlg.Description = title;
      // An empty or null SelectedPath leaves the dialog's own start selection in place.
      if (!string.IsNullOrEmpty(SelectedPath)) fbDlg.SelectedPath = SelectedPath;
      if (fbDlg.ShowDialog() == DialogResult.OK)
        return fbDlg.SelectedPath;
      else
        throw new WTUserAbortException("User cancelled folder selection dialog");
    }
    
    public static bool EnableTDRCControls(string wtdbpath, System.Windows.Forms.Control[] tdrcControls)
    {
      // In this overload, enabling depends only on WTApplication.IsWTRCEnabled.
      bool enableControls = WTApplication.IsWTRCEnabled;
      foreach (Control c in tdrcControls)
      {
        c.Enabled = enableControls;
      }
      return enableControls;
    }
    /// <summary>
    /// The forms of the application's own database (WTApplication.WTDP).
    /// </summary>
    public static bool EnableTDRCControls(Control[] tdrcControls)
    {
      return EnableTDRCControls(WTApplication.WTDP.ServerPath, tdrcControls);
    }
    public static bool EnableTDRCControls(Control[] tdrcControls, bool trackingEnabled, int? ownerNr)
    {
      return EnableTDRCControls(WTApplication.WTDP.ServerPath, tdrcControls, trackingEnabled, ownerNr);
    }
    public static bool EnableTDRCControls(string wtdbpath, System.Windows.Forms.Control[] tdrcControls, bool trackingEnabled, int? ownerNr)
    {
      WTRCToolIniProtection itool = new WTRCToolIniProtection(wtdbpath);
      // A missing owner number or 0 counts as the home installation. For example, ownerNr 5 gives
      // false, and every control is disabled.
      bool isHomeInstallation = (!(ownerNr.HasValue)) || (ownerNr.Value == 0);
      // && short-circuits, so IsLOk is not called when the licence is not Professional, although
      // itool is already constructed.
      bool enableControls = ((WTRegistryProtection.GetInstance().GetLicense() == WTKeyLicense.Professional) && itool.IsLOk() && (trackingEnabled) && (isHomeInstallation));
      foreach (Control c in tdrcControls)
      {
        c.Enabled = enableControls;
      }
      return enableControls;
    }
    
    /// <summary>
    /// roleRight: the user's role allows presetting (required as well).
    /// </summary>
    public static bool AdjustPresettingControls(Control[] presettingControls, bool roleRight)
    {
      return AdjustPresettingControls(WTApplication.WTDP.ServerPath, presettingControls, roleRight);
    }
    public static bool AdjustPresettingControls(string wtdbpath, Control[] presettingControls, bool roleRight = true)
    {
      WTPresettingAppLauncher appLauncher = new WTPresettingAppLauncher(wtdbpath, 0, "");
      PresettingIniProtection ipreset = new PresettingIniProtection(wtdbpath);
      // roleRight is tested first, so false skips the launcher and licence checks. All four
      // conditions must hold.
      bool isPresettingEnabled = roleRight && appLauncher.AppFileExists && (WTRegistryProtection.GetInstance().GetLicense() == WTKeyLicense.Professional) && ipreset.IsLOk();
      foreach (Control c in presettingControls)
      {
        // Labels are hidden and buttons disabled; controls of any other type are left unchanged.
        if (c is Label)
          (c as Label).Visible = isPresettingEnabled;
        if (c is Button)
          (c as Button).Enabled = isPresettingEnabled;
      }
      return isPresettingEnabled;
    }

    /// <summary>
    /// Applies the action in pre-order, the parent before its children.
    /// </summary>
    public static void RecurseControls(Control control, Action<Control> action)
    {
      try
      {
        action.Invoke(control);
        foreach (Control controlChild in control.Controls)
        {
          RecurseControls(controlChild, action);
        }
      }
      catch (Exception ex)
      {
        // Each recursion level catches, logs and rethrows, so one failure deep in the tree is
        // written once per enclosing level and stops the traversal.
        WTDebug.Exception2Console(ex);
        throw ex;
      }
    }

    public static bool IsBound(Control ctrl)
    {
      return (ctrl.DataBindings.Count > 0);
    }

    public static void RefreshBoundValue(Control ctrl)
    {
      if (IsBound(ctrl))
      {
        (ctrl.DataBindings[0]).ReadValue();
      }
    }
  }
}
