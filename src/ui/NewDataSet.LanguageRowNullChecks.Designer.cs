namespace pelvovio.ui {
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("NewDataSet")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class NewDataSet : global::System.Data.DataSet {

        public partial class languageRow : global::System.Data.DataRow {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setp2Null() {
                this[this.tablelanguage.p2Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isp3Null() {
                return this.IsNull(this.tablelanguage.p3Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setp3Null() {
                this[this.tablelanguage.p3Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isp4Null() {
                return this.IsNull(this.tablelanguage.p4Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setp4Null() {
                this[this.tablelanguage.p4Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isp5Null() {
                return this.IsNull(this.tablelanguage.p5Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setp5Null() {
                this[this.tablelanguage.p5Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isp6Null() {
                return this.IsNull(this.tablelanguage.p6Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setp6Null() {
                this[this.tablelanguage.p6Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isp7Null() {
                return this.IsNull(this.tablelanguage.p7Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setp7Null() {
                this[this.tablelanguage.p7Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isp8Null() {
                return this.IsNull(this.tablelanguage.p8Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setp8Null() {
                this[this.tablelanguage.p8Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isp9Null() {
                return this.IsNull(this.tablelanguage.p9Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setp9Null() {
                this[this.tablelanguage.p9Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isp10Null() {
                return this.IsNull(this.tablelanguage.p10Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setp10Null() {
                this[this.tablelanguage.p10Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isp11Null() {
                return this.IsNull(this.tablelanguage.p11Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setp11Null() {
                this[this.tablelanguage.p11Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isp12Null() {
                return this.IsNull(this.tablelanguage.p12Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setp12Null() {
                this[this.tablelanguage.p12Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isp13Null() {
                return this.IsNull(this.tablelanguage.p13Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setp13Null() {
                this[this.tablelanguage.p13Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isp14Null() {
                return this.IsNull(this.tablelanguage.p14Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setp14Null() {
                this[this.tablelanguage.p14Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isp15Null() {
                return this.IsNull(this.tablelanguage.p15Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setp15Null() {
                this[this.tablelanguage.p15Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isp16Null() {
                return this.IsNull(this.tablelanguage.p16Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setp16Null() {
                this[this.tablelanguage.p16Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isp17Null() {
                return this.IsNull(this.tablelanguage.p17Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setp17Null() {
                this[this.tablelanguage.p17Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isp18Null() {
                return this.IsNull(this.tablelanguage.p18Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setp18Null() {
                this[this.tablelanguage.p18Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isp19Null() {
                return this.IsNull(this.tablelanguage.p19Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setp19Null() {
                this[this.tablelanguage.p19Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isp20Null() {
                return this.IsNull(this.tablelanguage.p20Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setp20Null() {
                this[this.tablelanguage.p20Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isp21Null() {
                return this.IsNull(this.tablelanguage.p21Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setp21Null() {
                this[this.tablelanguage.p21Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isa1Null() {
                return this.IsNull(this.tablelanguage.a1Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Seta1Null() {
                this[this.tablelanguage.a1Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isa2Null() {
                return this.IsNull(this.tablelanguage.a2Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Seta2Null() {
                this[this.tablelanguage.a2Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isa3Null() {
                return this.IsNull(this.tablelanguage.a3Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Seta3Null() {
                this[this.tablelanguage.a3Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Iss1Null() {
                return this.IsNull(this.tablelanguage.s1Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Sets1Null() {
                this[this.tablelanguage.s1Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Iss2Null() {
                return this.IsNull(this.tablelanguage.s2Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Sets2Null() {
                this[this.tablelanguage.s2Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Iss3Null() {
                return this.IsNull(this.tablelanguage.s3Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Sets3Null() {
                this[this.tablelanguage.s3Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Iss4Null() {
                return this.IsNull(this.tablelanguage.s4Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Sets4Null() {
                this[this.tablelanguage.s4Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Iss5Null() {
                return this.IsNull(this.tablelanguage.s5Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Sets5Null() {
                this[this.tablelanguage.s5Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isc1Null() {
                return this.IsNull(this.tablelanguage.c1Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setc1Null() {
                this[this.tablelanguage.c1Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isc2Null() {
                return this.IsNull(this.tablelanguage.c2Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setc2Null() {
                this[this.tablelanguage.c2Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isc3Null() {
                return this.IsNull(this.tablelanguage.c3Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setc3Null() {
                this[this.tablelanguage.c3Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb1Null() {
                return this.IsNull(this.tablelanguage.b1Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb1Null() {
                this[this.tablelanguage.b1Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb2Null() {
                return this.IsNull(this.tablelanguage.b2Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb2Null() {
                this[this.tablelanguage.b2Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb3Null() {
                return this.IsNull(this.tablelanguage.b3Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb3Null() {
                this[this.tablelanguage.b3Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb4Null() {
                return this.IsNull(this.tablelanguage.b4Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb4Null() {
                this[this.tablelanguage.b4Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb5Null() {
                return this.IsNull(this.tablelanguage.b5Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb5Null() {
                this[this.tablelanguage.b5Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb6Null() {
                return this.IsNull(this.tablelanguage.b6Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb6Null() {
                this[this.tablelanguage.b6Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb7Null() {
                return this.IsNull(this.tablelanguage.b7Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb7Null() {
                this[this.tablelanguage.b7Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb8Null() {
                return this.IsNull(this.tablelanguage.b8Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb8Null() {
                this[this.tablelanguage.b8Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb9Null() {
                return this.IsNull(this.tablelanguage.b9Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb9Null() {
                this[this.tablelanguage.b9Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb10Null() {
                return this.IsNull(this.tablelanguage.b10Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb10Null() {
                this[this.tablelanguage.b10Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb11Null() {
                return this.IsNull(this.tablelanguage.b11Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb11Null() {
                this[this.tablelanguage.b11Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb12Null() {
                return this.IsNull(this.tablelanguage.b12Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb12Null() {
                this[this.tablelanguage.b12Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb13Null() {
                return this.IsNull(this.tablelanguage.b13Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb13Null() {
                this[this.tablelanguage.b13Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb14Null() {
                return this.IsNull(this.tablelanguage.b14Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb14Null() {
                this[this.tablelanguage.b14Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb15Null() {
                return this.IsNull(this.tablelanguage.b15Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb15Null() {
                this[this.tablelanguage.b15Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb16Null() {
                return this.IsNull(this.tablelanguage.b16Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb16Null() {
                this[this.tablelanguage.b16Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb17Null() {
                return this.IsNull(this.tablelanguage.b17Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb17Null() {
                this[this.tablelanguage.b17Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb18Null() {
                return this.IsNull(this.tablelanguage.b18Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb18Null() {
                this[this.tablelanguage.b18Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb19Null() {
                return this.IsNull(this.tablelanguage.b19Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb19Null() {
                this[this.tablelanguage.b19Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb20Null() {
                return this.IsNull(this.tablelanguage.b20Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb20Null() {
                this[this.tablelanguage.b20Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb21Null() {
                return this.IsNull(this.tablelanguage.b21Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb21Null() {
                this[this.tablelanguage.b21Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb22Null() {
                return this.IsNull(this.tablelanguage.b22Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb22Null() {
                this[this.tablelanguage.b22Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb23Null() {
                return this.IsNull(this.tablelanguage.b23Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb23Null() {
                this[this.tablelanguage.b23Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb24Null() {
                return this.IsNull(this.tablelanguage.b24Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb24Null() {
                this[this.tablelanguage.b24Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb25Null() {
                return this.IsNull(this.tablelanguage.b25Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb25Null() {
                this[this.tablelanguage.b25Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb26Null() {
                return this.IsNull(this.tablelanguage.b26Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb26Null() {
                this[this.tablelanguage.b26Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb27Null() {
                return this.IsNull(this.tablelanguage.b27Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb27Null() {
                this[this.tablelanguage.b27Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb28Null() {
                return this.IsNull(this.tablelanguage.b28Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb28Null() {
                this[this.tablelanguage.b28Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isb29Null() {
                return this.IsNull(this.tablelanguage.b29Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setb29Null() {
                this[this.tablelanguage.b29Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Islt1Null() {
                return this.IsNull(this.tablelanguage.lt1Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setlt1Null() {
                this[this.tablelanguage.lt1Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isi0Null() {
                return this.IsNull(this.tablelanguage.i0Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Seti0Null() {
                this[this.tablelanguage.i0Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isi1Null() {
                return this.IsNull(this.tablelanguage.i1Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Seti1Null() {
                this[this.tablelanguage.i1Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isi2Null() {
                return this.IsNull(this.tablelanguage.i2Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Seti2Null() {
                this[this.tablelanguage.i2Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Ist0Null() {
                return this.IsNull(this.tablelanguage.t0Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Sett0Null() {
                this[this.tablelanguage.t0Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Ist1Null() {
                return this.IsNull(this.tablelanguage.t1Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Sett1Null() {
                this[this.tablelanguage.t1Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Ist2Null() {
                return this.IsNull(this.tablelanguage.t2Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Sett2Null() {
                this[this.tablelanguage.t2Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Ist3Null() {
                return this.IsNull(this.tablelanguage.t3Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Sett3Null() {
                this[this.tablelanguage.t3Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Ist4Null() {
                return this.IsNull(this.tablelanguage.t4Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Sett4Null() {
                this[this.tablelanguage.t4Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Ist5Null() {
                return this.IsNull(this.tablelanguage.t5Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Sett5Null() {
                this[this.tablelanguage.t5Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Ist6Null() {
                return this.IsNull(this.tablelanguage.t6Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Sett6Null() {
                this[this.tablelanguage.t6Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Ist7Null() {
                return this.IsNull(this.tablelanguage.t7Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Sett7Null() {
                this[this.tablelanguage.t7Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isn0Null() {
                return this.IsNull(this.tablelanguage.n0Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setn0Null() {
                this[this.tablelanguage.n0Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isn1Null() {
                return this.IsNull(this.tablelanguage.n1Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setn1Null() {
                this[this.tablelanguage.n1Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isn2Null() {
                return this.IsNull(this.tablelanguage.n2Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setn2Null() {
                this[this.tablelanguage.n2Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isn3Null() {
                return this.IsNull(this.tablelanguage.n3Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setn3Null() {
                this[this.tablelanguage.n3Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isn4Null() {
                return this.IsNull(this.tablelanguage.n4Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setn4Null() {
                this[this.tablelanguage.n4Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isn5Null() {
                return this.IsNull(this.tablelanguage.n5Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setn5Null() {
                this[this.tablelanguage.n5Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isn6Null() {
                return this.IsNull(this.tablelanguage.n6Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setn6Null() {
                this[this.tablelanguage.n6Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isn7Null() {
                return this.IsNull(this.tablelanguage.n7Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setn7Null() {
                this[this.tablelanguage.n7Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isn8Null() {
                return this.IsNull(this.tablelanguage.n8Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setn8Null() {
                this[this.tablelanguage.n8Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isn9Null() {
                return this.IsNull(this.tablelanguage.n9Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setn9Null() {
                this[this.tablelanguage.n9Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isn10Null() {
                return this.IsNull(this.tablelanguage.n10Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setn10Null() {
                this[this.tablelanguage.n10Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isn11Null() {
                return this.IsNull(this.tablelanguage.n11Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setn11Null() {
                this[this.tablelanguage.n11Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isn12Null() {
                return this.IsNull(this.tablelanguage.n12Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setn12Null() {
                this[this.tablelanguage.n12Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isn13Null() {
                return this.IsNull(this.tablelanguage.n13Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setn13Null() {
                this[this.tablelanguage.n13Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isn14Null() {
                return this.IsNull(this.tablelanguage.n14Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setn14Null() {
                this[this.tablelanguage.n14Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isbm0Null() {
                return this.IsNull(this.tablelanguage.bm0Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setbm0Null() {
                this[this.tablelanguage.bm0Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isbm1Null() {
                return this.IsNull(this.tablelanguage.bm1Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setbm1Null() {
                this[this.tablelanguage.bm1Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isbm2Null() {
                return this.IsNull(this.tablelanguage.bm2Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setbm2Null() {
                this[this.tablelanguage.bm2Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isbm3Null() {
                return this.IsNull(this.tablelanguage.bm3Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setbm3Null() {
                this[this.tablelanguage.bm3Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isbm4Null() {
                return this.IsNull(this.tablelanguage.bm4Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setbm4Null() {
                this[this.tablelanguage.bm4Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isbb0Null() {
                return this.IsNull(this.tablelanguage.bb0Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setbb0Null() {
                this[this.tablelanguage.bb0Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isbb1Null() {
                return this.IsNull(this.tablelanguage.bb1Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setbb1Null() {
                this[this.tablelanguage.bb1Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isbb2Null() {
                return this.IsNull(this.tablelanguage.bb2Column);
            }
        }
    }
}
