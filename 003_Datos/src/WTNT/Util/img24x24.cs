/*
 * Strongly typed accessors for bitmaps held by a resource manager set up for size 24. Each static
 * property asks ResourceManager for the object stored under the property's own name, using the
 * Culture value, and casts the result to Bitmap. The manager is created on first use and kept for
 * later calls. The properties keep no copy, so every read performs a new lookup.
 */
namespace Datos.WTNT.Util {
    /// <summary>
    ///   Ein stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class img24x24 {
        /// <summary>
        /// This stays null until the ResourceManager getter first runs, then holds the one manager
        /// for later calls.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// This is passed unchanged to every GetObject call below, so setting Culture affects all
        /// later lookups.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The internal constructor exists only to satisfy the generator; all members are static.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal img24x24() {
        }
        
        /// <summary>
        /// The manager is created lazily on the first call, as a BlankImageResourceManager
        /// constructed with 24. Later calls return that same instance.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new BlankImageResourceManager(24);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Set this before reading any bitmap property for the lookups to use it.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// The lookup key is the literal "btnAdd". If GetObject returns null, the cast also yields
        /// null.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnAdd {
            get {
                object obj = ResourceManager.GetObject("btnAdd", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The key "btnAddC" matches the property name exactly, including case.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnAddC {
            get {
                object obj = ResourceManager.GetObject("btnAddC", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The object is cast to Bitmap, so a non-bitmap stored under "btnAddM" throws
        /// InvalidCastException.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnAddM {
            get {
                object obj = ResourceManager.GetObject("btnAddM", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Each read of this property calls GetObject again rather than caching the bitmap.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnClose {
            get {
                object obj = ResourceManager.GetObject("btnClose", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The lookup uses resourceCulture, which stays null until Culture is set.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnCopy {
            get {
                object obj = ResourceManager.GetObject("btnCopy", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Renaming this property does not change its key; the string "btnDelC" must change too.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnDelC {
            get {
                object obj = ResourceManager.GetObject("btnDelC", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The resource is fetched through the lazily created ResourceManager, so the first read of
        /// any property creates it.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnDelete {
            get {
                object obj = ResourceManager.GetObject("btnDelete", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// A missing "btnDelM" entry gives null rather than an exception, as far as the cast is
        /// concerned.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnDelM {
            get {
                object obj = ResourceManager.GetObject("btnDelM", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The key "btnDXFExport" is case-sensitive as written here.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnDXFExport {
            get {
                object obj = ResourceManager.GetObject("btnDXFExport", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// This reads "btnEdit" under the current Culture value at the moment of access.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnEdit {
            get {
                object obj = ResourceManager.GetObject("btnEdit", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Like the other accessors, this returns whatever GetObject yields for "btnExpert", cast
        /// to Bitmap.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnExpert {
            get {
                object obj = ResourceManager.GetObject("btnExpert", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The key is exactly "btnFS"; this accessor adds no other logic.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnFS {
            get {
                object obj = ResourceManager.GetObject("btnFS", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Each read performs a fresh lookup of "btnGenCat".
        /// </summary>
        internal static global::System.Drawing.Bitmap btnGenCat {
            get {
                object obj = ResourceManager.GetObject("btnGenCat", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// If the stored object is not a Bitmap, the cast throws when this property is read.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnGenPri {
            get {
                object obj = ResourceManager.GetObject("btnGenPri", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The key "btnGetCat" differs from "btnGenCat" by one letter; each is looked up
        /// separately.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnGetCat {
            get {
                object obj = ResourceManager.GetObject("btnGetCat", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The shared ResourceManager and resourceCulture are used, so changing Culture changes
        /// what "btnImport" resolves to.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnImport {
            get {
                object obj = ResourceManager.GetObject("btnImport", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The name and the key "btnMove" must stay the same for the lookup to find the entry.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnMove {
            get {
                object obj = ResourceManager.GetObject("btnMove", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Reading this calls ResourceManager, creating it if no earlier property has done so.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnNew {
            get {
                object obj = ResourceManager.GetObject("btnNew", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The result is cast directly, with no null check, so a missing entry yields null.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnPaste {
            get {
                object obj = ResourceManager.GetObject("btnPaste", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Every access repeats the "btnPrint" lookup; callers that need it often can keep the
        /// result.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnPrint {
            get {
                object obj = ResourceManager.GetObject("btnPrint", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The key is "btnRedraw", looked up with the shared culture setting.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnRedraw {
            get {
                object obj = ResourceManager.GetObject("btnRedraw", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// This follows the same pattern as the others: look up "btnRemove", then cast to Bitmap.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnRemove {
            get {
                object obj = ResourceManager.GetObject("btnRemove", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The key "btnResetJob" must match the resource entry exactly, including case.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnResetJob {
            get {
                object obj = ResourceManager.GetObject("btnResetJob", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// A non-bitmap object stored as "btnSave" makes this getter throw InvalidCastException.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnSave {
            get {
                object obj = ResourceManager.GetObject("btnSave", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// This is fetched with resourceCulture, which can be null if Culture was never set.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnSearchPartList {
            get {
                object obj = ResourceManager.GetObject("btnSearchPartList", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Each call returns a new lookup result for "btnShape", not a stored field.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnShape {
            get {
                object obj = ResourceManager.GetObject("btnShape", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The key "btnStock" is passed unchanged to GetObject.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnStock {
            get {
                object obj = ResourceManager.GetObject("btnStock", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Renaming the resource entry requires changing the "btnToolExec" literal here as well.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnToolExec {
            get {
                object obj = ResourceManager.GetObject("btnToolExec", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The key is "btnToolListAdd", fetched and cast like the other accessors.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnToolListAdd {
            get {
                object obj = ResourceManager.GetObject("btnToolListAdd", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Reading "btnZoom" uses the same lazily created manager as every other property.
        /// </summary>
        internal static global::System.Drawing.Bitmap btnZoom {
            get {
                object obj = ResourceManager.GetObject("btnZoom", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// This key has no "btn" prefix; the literal "Details" is used exactly as written.
        /// </summary>
        internal static global::System.Drawing.Bitmap Details {
            get {
                object obj = ResourceManager.GetObject("Details", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The lowercase key "dollar" must match the entry's case.
        /// </summary>
        internal static global::System.Drawing.Bitmap dollar {
            get {
                object obj = ResourceManager.GetObject("dollar", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The key is "Info"; the same lookup and cast apply.
        /// </summary>
        internal static global::System.Drawing.Bitmap Info {
            get {
                object obj = ResourceManager.GetObject("Info", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The key "LogisticsSave" is fetched under the current Culture value.
        /// </summary>
        internal static global::System.Drawing.Bitmap LogisticsSave {
            get {
                object obj = ResourceManager.GetObject("LogisticsSave", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Each access looks up "NCOCompare" again and casts the result to Bitmap.
        /// </summary>
        internal static global::System.Drawing.Bitmap NCOCompare {
            get {
                object obj = ResourceManager.GetObject("NCOCompare", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// This is the last accessor; its key "PartListAdd" follows the same lookup and cast
        /// pattern.
        /// </summary>
        internal static global::System.Drawing.Bitmap PartListAdd {
            get {
                object obj = ResourceManager.GetObject("PartListAdd", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
