namespace pelvovio.ui {
    /// <summary>
    ///表示强类型化数据集类。
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("NewDataSet")]
    public partial class NewDataSet : global::System.Data.DataSet {
        /// <summary>
        ///表示强类型化 DataRow 的类。
        ///</summary>
        public partial class languageRow : global::System.Data.DataRow {
            
            private languageDataTable tablelanguage;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string dm0 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.dm0Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“dm0”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.dm0Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string f0 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.f0Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“f0”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.f0Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string f1 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.f1Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“f1”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.f1Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string f2 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.f2Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“f2”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.f2Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string f3 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.f3Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“f3”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.f3Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string f4 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.f4Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“f4”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.f4Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string f5 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.f5Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“f5”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.f5Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string f6 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.f6Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“f6”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.f6Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string f7 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.f7Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“f7”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.f7Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string f8 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.f8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“f8”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.f8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string f9 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.f9Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“f9”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.f9Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string f10 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.f10Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“f10”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.f10Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string f11 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.f11Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“f11”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.f11Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string f12 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.f12Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“f12”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.f12Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string f13 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.f13Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“f13”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.f13Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string f14 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.f14Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“f14”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.f14Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string f15 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.f15Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“f15”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.f15Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string f16 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.f16Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“f16”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.f16Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string f17 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.f17Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“f17”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.f17Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string f18 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.f18Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“f18”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.f18Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string f19 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.f19Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“f19”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.f19Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string f20 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.f20Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“f20”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.f20Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string f21 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.f21Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“f21”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.f21Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs1 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs1Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs1”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs1Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs2 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs2Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs2”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs2Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs3 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs3Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs3”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs3Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs4 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs4Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs4”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs4Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs5 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs5Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs5”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs5Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs6 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs6Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs6”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs6Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs7 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs7Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs7”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs7Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs8 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs8Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs8”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs8Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs9 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs9Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs9”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs9Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs10 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs10Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs10”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs10Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs11 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs11Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs11”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs11Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs12 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs12Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs12”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs12Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs13 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs13Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs13”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs13Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs14 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs14Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs14”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs14Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs15 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs15Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs15”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs15Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs16 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs16Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs16”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs16Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs17 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs17Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs17”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs17Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs18 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs18Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs18”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs18Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs19 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs19Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs19”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs19Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs20 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs20Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs20”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs20Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs21 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs21Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs21”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs21Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs22 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs22Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs22”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs22Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs23 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs23Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs23”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs23Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs24 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs24Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs24”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs24Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs25 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs25Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs25”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs25Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs26 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs26Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs26”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs26Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs27 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs27Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs27”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs27Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs28 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs28Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs28”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs28Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs29 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs29Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs29”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs29Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs30 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs30Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs30”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs30Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs31 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs31Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs31”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs31Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs32 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs32Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs32”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs32Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs33 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs33Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs33”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs33Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs34 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs34Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs34”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs34Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string bs35 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.bs35Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“bs35”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.bs35Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ew1 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.ew1Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“ew1”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.ew1Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string cw1 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.cw1Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“cw1”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.cw1Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string cw2 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.cw2Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“cw2”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.cw2Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string cw3 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.cw3Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“cw3”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.cw3Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string cw4 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.cw4Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“cw4”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.cw4Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string cw5 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.cw5Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“cw5”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.cw5Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string cw6 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.cw6Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“cw6”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.cw6Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ms1 {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.ms1Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“ms1”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.ms1Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string end {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.endColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“end”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.endColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string id {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.idColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“id”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string name {
                get {
                    try {
                        return ((string)(this[this.tablelanguage.nameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“name”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.nameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ui_Id {
                get {
                    try {
                        return ((int)(this[this.tablelanguage.ui_IdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“language”中列“ui_Id”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tablelanguage.ui_IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public uiRow uiRow {
                get {
                    return ((uiRow)(this.GetParentRow(this.Table.ParentRelations["ui_language"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["ui_language"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isp0Null() {
                return this.IsNull(this.tablelanguage.p0Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setp0Null() {
                this[this.tablelanguage.p0Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isp1Null() {
                return this.IsNull(this.tablelanguage.p1Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setp1Null() {
                this[this.tablelanguage.p1Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isp2Null() {
                return this.IsNull(this.tablelanguage.p2Column);
            }
        }
    }
}

#pragma warning restore 1591
