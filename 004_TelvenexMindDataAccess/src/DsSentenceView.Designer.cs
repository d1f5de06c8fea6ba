namespace Telvenex.Mind.DataAccess {
    
    
    /// <summary>
    ///表示类型化数据集。
    ///</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("DsSentenceView")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public class DsSentenceView : global::System.Data.DataSet {
        
        private SentenceViewDataTable tableSentenceView;

        private global::System.Data.SchemaSerializationMode _schemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1806:DoNotIgnoreMethodResults", MessageId = "Microsoft.VisualStudio.TextTemplating", Justification = "No need for the returned object")]
        public DsSentenceView() {
            this.BeginInit();
            this.InitClass();
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            this.Tables.CollectionChanged += schemaChangedHandler1;
            this.Relations.CollectionChanged += schemaChangedHandler1;
            this.EndInit();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "Generated code.")]
        protected DsSentenceView(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context, false) {
            if ((this.IsBinarySerialized(info, context) == true)) {
                this.InitVars(false);
                global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
                this.Tables.CollectionChanged += schemaChangedHandler1;
                this.Relations.CollectionChanged += schemaChangedHandler1;
                return;
            }
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((this.DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
                if ((ds.Tables["SentenceView"] != null)) {
                    base.Tables.Add(new SentenceViewDataTable(ds.Tables["SentenceView"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else {
                this.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
            }
            this.GetSerializationData(info, context);
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            this.Relations.CollectionChanged += schemaChangedHandler;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public SentenceViewDataTable SentenceView {
            get {
                return this.tableSentenceView;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(true)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public override global::System.Data.SchemaSerializationMode SchemaSerializationMode {
            get {
                return this._schemaSerializationMode;
            }
            set {
                this._schemaSerializationMode = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public new global::System.Data.DataTableCollection Tables {
            get {
                return base.Tables;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public new global::System.Data.DataRelationCollection Relations {
            get {
                return base.Relations;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeDerivedDataSet() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            DsSentenceView cln = ((DsSentenceView)(base.Clone()));
            cln.InitVars();
            cln.SchemaSerializationMode = this.SchemaSerializationMode;
            return cln;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override bool ShouldSerializeTables() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override bool ShouldSerializeRelations() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void ReadXmlSerializable(global::System.Xml.XmlReader reader) {
            if ((this.DetermineSchemaSerializationMode(reader) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                this.Reset();
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXml(reader);
                if ((ds.Tables["SentenceView"] != null)) {
                    base.Tables.Add(new SentenceViewDataTable(ds.Tables["SentenceView"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else {
                this.ReadXml(reader);
                this.InitVars();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1025:ReplaceRepetitiveArgumentsWithParamArray")]
        protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
            this.WriteXmlSchema(new global::System.Xml.XmlTextWriter(stream, null));
            stream.Position = 0;
            return global::System.Xml.Schema.XmlSchema.Read(new global::System.Xml.XmlTextReader(stream), null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars() {
            this.InitVars(true);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "globalVsTablesCount")]
        internal void InitVars(bool initTable) {
            this.tableSentenceView = ((SentenceViewDataTable)(base.Tables["SentenceView"]));
            if ((initTable == true)) {
                if ((this.tableSentenceView != null)) {
                    this.tableSentenceView.InitVars();
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "Generated code.")]
        private void InitClass() {
            this.DataSetName = "DsSentenceView";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/DsSentenceView.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableSentenceView = new SentenceViewDataTable();
            base.Tables.Add(this.tableSentenceView);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeSentenceView() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == global::System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            DsSentenceView ds = new DsSentenceView();
            global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
            global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
            global::System.Xml.Schema.XmlSchemaAny any = new global::System.Xml.Schema.XmlSchemaAny();
            any.Namespace = ds.Namespace;
            sequence.Items.Add(any);
            type.Particle = sequence;
            global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
            if (xs.Contains(dsSchema.TargetNamespace)) {
                global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                try {
                    global::System.Xml.Schema.XmlSchema schema = null;
                    dsSchema.Write(s1);
                    for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                        schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                        s2.SetLength(0);
                        schema.Write(s2);
                        if ((s1.Length == s2.Length)) {
                            s1.Position = 0;
                            s2.Position = 0;
                            for (; ((s1.Position != s1.Length) 
                                        && (s1.ReadByte() == s2.ReadByte())); ) {
                                ;
                            }
                            if ((s1.Position == s1.Length)) {
                                return type;
                            }
                        }
                    }
                }
                finally {
                    if ((s1 != null)) {
                        s1.Close();
                    }
                    if ((s2 != null)) {
                        s2.Close();
                    }
                }
            }
            xs.Add(dsSchema);
            return type;
        }
        
        /// <summary>
        ///表示强类型 DataRow 的集合。
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public class SentenceViewDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnSentenceId;
            
            private global::System.Data.DataColumn columnSentence;
            
            private global::System.Data.DataColumn columnSourceId;
            
            private global::System.Data.DataColumn columnSemanticTree;
            
            private global::System.Data.DataColumn columnWordsSegment;
            
            private global::System.Data.DataColumn columnSegmentPattern;
            
            private global::System.Data.DataColumn columnRevisedTree;
            
            private global::System.Data.DataColumn columnComputedTree;
            
            private global::System.Data.DataColumn columnSuccess;
            
            private global::System.Data.DataColumn columnResultTree;
            
            private global::System.Data.DataColumn columnProcessTime;
            
            private global::System.Data.DataColumn columnWordsNumber;
            
            private global::System.Data.DataColumn columnCorrectSegmentNumber;
            
            private global::System.Data.DataColumn columnCorrectWordTypeNumber;
            
            private global::System.Data.DataColumn columnFENSALIXConsistant;
            
            private global::System.Data.DataColumn columnConsistant;
            
            private global::System.Data.DataColumn columnEnable;
            
            private global::System.Data.DataColumn columnICTCCCCCorrect;
            
            private global::System.Data.DataColumn columnICTCWordsNumber;
            
            private global::System.Data.DataColumn columnUNLUCorrect;
            
            private global::System.Data.DataColumn columnPCFGSuccess;
            
            private global::System.Data.DataColumn columnPCFGCorrect;
            
            private global::System.Data.DataColumn columnTELRARATree;
            
            private global::System.Data.DataColumn columnClinched;
            
            private global::System.Data.DataColumn columnCaliber;

            private SentenceViewRowChangeEventHandler sentenceViewRowChangingHandler;

            private SentenceViewRowChangeEventHandler sentenceViewRowChangedHandler;

            private SentenceViewRowChangeEventHandler sentenceViewRowDeletingHandler;
            
            private SentenceViewRowChangeEventHandler sentenceViewRowDeletedHandler;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SentenceViewDataTable() {
                this.TableName = "SentenceView";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SentenceViewDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected SentenceViewDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SentenceIdColumn {
                get {
                    return this.columnSentenceId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SentenceColumn {
                get {
                    return this.columnSentence;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SourceIdColumn {
                get {
                    return this.columnSourceId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SemanticTreeColumn {
                get {
                    return this.columnSemanticTree;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WordsSegmentColumn {
                get {
                    return this.columnWordsSegment;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SegmentPatternColumn {
                get {
                    return this.columnSegmentPattern;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RevisedTreeColumn {
                get {
                    return this.columnRevisedTree;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ComputedTreeColumn {
                get {
                    return this.columnComputedTree;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SuccessColumn {
                get {
                    return this.columnSuccess;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ResultTreeColumn {
                get {
                    return this.columnResultTree;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ProcessTimeColumn {
                get {
                    return this.columnProcessTime;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WordsNumberColumn {
                get {
                    return this.columnWordsNumber;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CorrectSegmentNumberColumn {
                get {
                    return this.columnCorrectSegmentNumber;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CorrectWordTypeNumberColumn {
                get {
                    return this.columnCorrectWordTypeNumber;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FENSALIXConsistantColumn {
                get {
                    return this.columnFENSALIXConsistant;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ConsistantColumn {
                get {
                    return this.columnConsistant;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn EnableColumn {
                get {
                    return this.columnEnable;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ICTCCCCCorrectColumn {
                get {
                    return this.columnICTCCCCCorrect;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ICTCWordsNumberColumn {
                get {
                    return this.columnICTCWordsNumber;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn UNLUCorrectColumn {
                get {
                    return this.columnUNLUCorrect;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PCFGSuccessColumn {
                get {
                    return this.columnPCFGSuccess;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PCFGCorrectColumn {
                get {
                    return this.columnPCFGCorrect;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TELRARATreeColumn {
                get {
                    return this.columnTELRARATree;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ClinchedColumn {
                get {
                    return this.columnClinched;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CaliberColumn {
                get {
                    return this.columnCaliber;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SentenceViewRow this[int index] {
                get {
                    return ((SentenceViewRow)(this.Rows[index]));
                }
            }

            public event SentenceViewRowChangeEventHandler SentenceViewRowChanging {
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.sentenceViewRowChangingHandler += value;
                }
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.sentenceViewRowChangingHandler -= value;
                }
            }
            
            public event SentenceViewRowChangeEventHandler SentenceViewRowChanged {
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.sentenceViewRowChangedHandler += value;
                }
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.sentenceViewRowChangedHandler -= value;
                }
            }
            
            public event SentenceViewRowChangeEventHandler SentenceViewRowDeleting {
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.sentenceViewRowDeletingHandler += value;
                }
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.sentenceViewRowDeletingHandler -= value;
                }
            }
            
            public event SentenceViewRowChangeEventHandler SentenceViewRowDeleted {
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.sentenceViewRowDeletedHandler += value;
                }
                [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.sentenceViewRowDeletedHandler -= value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddSentenceViewRow(SentenceViewRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SentenceViewRow AddSentenceViewRow(string Sentence, int SourceId, string SemanticTree, string WordsSegment, string SegmentPattern, string RevisedTree, string ComputedTree, bool Success, string ResultTree, int ProcessTime, int WordsNumber, int CorrectSegmentNumber, int CorrectWordTypeNumber, bool FENSALIXConsistant, bool Consistant, bool Enable, bool ICTCCCCCorrect, int ICTCWordsNumber, bool UNLUCorrect, bool PCFGSuccess, bool PCFGCorrect, string TELRARATree, bool Clinched, string Caliber) {
                SentenceViewRow rowSentenceViewRow = ((SentenceViewRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        Sentence,
                        SourceId,
                        SemanticTree,
                        WordsSegment,
                        SegmentPattern,
                        RevisedTree,
                        ComputedTree,
                        Success,
                        ResultTree,
                        ProcessTime,
                        WordsNumber,
                        CorrectSegmentNumber,
                        CorrectWordTypeNumber,
                        FENSALIXConsistant,
                        Consistant,
                        Enable,
                        ICTCCCCCorrect,
                        ICTCWordsNumber,
                        UNLUCorrect,
                        PCFGSuccess,
                        PCFGCorrect,
                        TELRARATree,
                        Clinched,
                        Caliber};
                rowSentenceViewRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowSentenceViewRow);
                return rowSentenceViewRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SentenceViewRow FindBySentenceId(int SentenceId) {
                return ((SentenceViewRow)(this.Rows.Find(new object[] {
                            SentenceId})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                SentenceViewDataTable cln = ((SentenceViewDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new SentenceViewDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnSentenceId = base.Columns["SentenceId"];
                this.columnSentence = base.Columns["Sentence"];
                this.columnSourceId = base.Columns["SourceId"];
                this.columnSemanticTree = base.Columns["SemanticTree"];
                this.columnWordsSegment = base.Columns["WordsSegment"];
                this.columnSegmentPattern = base.Columns["SegmentPattern"];
                this.columnRevisedTree = base.Columns["RevisedTree"];
                this.columnComputedTree = base.Columns["ComputedTree"];
                this.columnSuccess = base.Columns["Success"];
                this.columnResultTree = base.Columns["ResultTree"];
                this.columnProcessTime = base.Columns["ProcessTime"];
                this.columnWordsNumber = base.Columns["WordsNumber"];
                this.columnCorrectSegmentNumber = base.Columns["CorrectSegmentNumber"];
                this.columnCorrectWordTypeNumber = base.Columns["CorrectWordTypeNumber"];
                this.columnFENSALIXConsistant = base.Columns["FENSALIXConsistant"];
                this.columnConsistant = base.Columns["Consistant"];
                this.columnEnable = base.Columns["Enable"];
                this.columnICTCCCCCorrect = base.Columns["ICTCCCCCorrect"];
                this.columnICTCWordsNumber = base.Columns["ICTCWordsNumber"];
                this.columnUNLUCorrect = base.Columns["UNLUCorrect"];
                this.columnPCFGSuccess = base.Columns["PCFGSuccess"];
                this.columnPCFGCorrect = base.Columns["PCFGCorrect"];
                this.columnTELRARATree = base.Columns["TELRARATree"];
                this.columnClinched = base.Columns["Clinched"];
                this.columnCaliber = base.Columns["Caliber"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "Generated code.")]
            private void InitClass() {
                this.columnSentenceId = new global::System.Data.DataColumn("SentenceId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSentenceId);
                this.columnSentence = new global::System.Data.DataColumn("Sentence", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSentence);
                this.columnSourceId = new global::System.Data.DataColumn("SourceId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSourceId);
                this.columnSemanticTree = new global::System.Data.DataColumn("SemanticTree", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSemanticTree);
                this.columnWordsSegment = new global::System.Data.DataColumn("WordsSegment", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWordsSegment);
                this.columnSegmentPattern = new global::System.Data.DataColumn("SegmentPattern", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSegmentPattern);
                this.columnRevisedTree = new global::System.Data.DataColumn("RevisedTree", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRevisedTree);
                this.columnComputedTree = new global::System.Data.DataColumn("ComputedTree", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnComputedTree);
                this.columnSuccess = new global::System.Data.DataColumn("Success", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSuccess);
                this.columnResultTree = new global::System.Data.DataColumn("ResultTree", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnResultTree);
                this.columnProcessTime = new global::System.Data.DataColumn("ProcessTime", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProcessTime);
                this.columnWordsNumber = new global::System.Data.DataColumn("WordsNumber", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWordsNumber);
                this.columnCorrectSegmentNumber = new global::System.Data.DataColumn("CorrectSegmentNumber", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrectSegmentNumber);
                this.columnCorrectWordTypeNumber = new global::System.Data.DataColumn("CorrectWordTypeNumber", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorrectWordTypeNumber);
                this.columnFENSALIXConsistant = new global::System.Data.DataColumn("FENSALIXConsistant", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFENSALIXConsistant);
                this.columnConsistant = new global::System.Data.DataColumn("Consistant", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConsistant);
                this.columnEnable = new global::System.Data.DataColumn("Enable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnable);
                this.columnICTCCCCCorrect = new global::System.Data.DataColumn("ICTCCCCCorrect", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnICTCCCCCorrect);
                this.columnICTCWordsNumber = new global::System.Data.DataColumn("ICTCWordsNumber", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnICTCWordsNumber);
                this.columnUNLUCorrect = new global::System.Data.DataColumn("UNLUCorrect", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUNLUCorrect);
                this.columnPCFGSuccess = new global::System.Data.DataColumn("PCFGSuccess", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPCFGSuccess);
                this.columnPCFGCorrect = new global::System.Data.DataColumn("PCFGCorrect", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPCFGCorrect);
                this.columnTELRARATree = new global::System.Data.DataColumn("TELRARATree", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTELRARATree);
                this.columnClinched = new global::System.Data.DataColumn("Clinched", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnClinched);
                this.columnCaliber = new global::System.Data.DataColumn("Caliber", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCaliber);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnSentenceId}, true));
                this.columnSentenceId.AutoIncrement = true;
                this.columnSentenceId.AllowDBNull = false;
                this.columnSentenceId.ReadOnly = true;
                this.columnSentenceId.Unique = true;
                this.columnSentence.AllowDBNull = false;
                this.columnSentence.MaxLength = 200;
                this.columnSemanticTree.MaxLength = 2147483647;
                this.columnWordsSegment.MaxLength = 2147483647;
                this.columnSegmentPattern.MaxLength = 100;
                this.columnRevisedTree.MaxLength = 2147483647;
                this.columnComputedTree.MaxLength = 2147483647;
                this.columnResultTree.MaxLength = 2147483647;
                this.columnTELRARATree.MaxLength = 2147483647;
                this.columnCaliber.MaxLength = 2147483647;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SentenceViewRow NewSentenceViewRow() {
                return ((SentenceViewRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SentenceViewRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(SentenceViewRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.sentenceViewRowChangedHandler != null)) {
                    this.sentenceViewRowChangedHandler(this, new SentenceViewRowChangeEvent(((SentenceViewRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.sentenceViewRowChangingHandler != null)) {
                    this.sentenceViewRowChangingHandler(this, new SentenceViewRowChangeEvent(((SentenceViewRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.sentenceViewRowDeletedHandler != null)) {
                    this.sentenceViewRowDeletedHandler(this, new SentenceViewRowChangeEvent(((SentenceViewRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.sentenceViewRowDeletingHandler != null)) {
                    this.sentenceViewRowDeletingHandler(this, new SentenceViewRowChangeEvent(((SentenceViewRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveSentenceViewRow(SentenceViewRow row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                DsSentenceView ds = new DsSentenceView();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "SentenceViewDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema schema = null;
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            s2.SetLength(0);
                            schema.Write(s2);
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }
        
        /// <summary>
        ///表示一个类型化的DataRow。
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class SentenceViewRow : global::System.Data.DataRow {
            
            private SentenceViewDataTable tableSentenceView;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SentenceViewRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSentenceView = ((SentenceViewDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SentenceId {
                get {
                    return ((int)(this[this.tableSentenceView.SentenceIdColumn]));
                }
                set {
                    this[this.tableSentenceView.SentenceIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Sentence {
                get {
                    return ((string)(this[this.tableSentenceView.SentenceColumn]));
                }
                set {
                    this[this.tableSentenceView.SentenceColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SourceId {
                get {
                    try {
                        return ((int)(this[this.tableSentenceView.SourceIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“SourceId”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.SourceIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SemanticTree {
                get {
                    try {
                        return ((string)(this[this.tableSentenceView.SemanticTreeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“SemanticTree”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.SemanticTreeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string WordsSegment {
                get {
                    try {
                        return ((string)(this[this.tableSentenceView.WordsSegmentColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“WordsSegment”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.WordsSegmentColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SegmentPattern {
                get {
                    try {
                        return ((string)(this[this.tableSentenceView.SegmentPatternColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“SegmentPattern”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.SegmentPatternColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string RevisedTree {
                get {
                    try {
                        return ((string)(this[this.tableSentenceView.RevisedTreeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“RevisedTree”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.RevisedTreeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ComputedTree {
                get {
                    try {
                        return ((string)(this[this.tableSentenceView.ComputedTreeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“ComputedTree”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.ComputedTreeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Success {
                get {
                    try {
                        return ((bool)(this[this.tableSentenceView.SuccessColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“Success”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.SuccessColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ResultTree {
                get {
                    try {
                        return ((string)(this[this.tableSentenceView.ResultTreeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“ResultTree”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.ResultTreeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ProcessTime {
                get {
                    try {
                        return ((int)(this[this.tableSentenceView.ProcessTimeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“ProcessTime”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.ProcessTimeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WordsNumber {
                get {
                    try {
                        return ((int)(this[this.tableSentenceView.WordsNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“WordsNumber”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.WordsNumberColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int CorrectSegmentNumber {
                get {
                    try {
                        return ((int)(this[this.tableSentenceView.CorrectSegmentNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“CorrectSegmentNumber”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.CorrectSegmentNumberColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int CorrectWordTypeNumber {
                get {
                    try {
                        return ((int)(this[this.tableSentenceView.CorrectWordTypeNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“CorrectWordTypeNumber”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.CorrectWordTypeNumberColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool FENSALIXConsistant {
                get {
                    try {
                        return ((bool)(this[this.tableSentenceView.FENSALIXConsistantColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“FENSALIXConsistant”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.FENSALIXConsistantColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Consistant {
                get {
                    try {
                        return ((bool)(this[this.tableSentenceView.ConsistantColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“Consistant”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.ConsistantColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Enable {
                get {
                    try {
                        return ((bool)(this[this.tableSentenceView.EnableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“Enable”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.EnableColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool ICTCCCCCorrect {
                get {
                    try {
                        return ((bool)(this[this.tableSentenceView.ICTCCCCCorrectColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“ICTCCCCCorrect”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.ICTCCCCCorrectColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ICTCWordsNumber {
                get {
                    try {
                        return ((int)(this[this.tableSentenceView.ICTCWordsNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“ICTCWordsNumber”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.ICTCWordsNumberColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool UNLUCorrect {
                get {
                    try {
                        return ((bool)(this[this.tableSentenceView.UNLUCorrectColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“UNLUCorrect”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.UNLUCorrectColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool PCFGSuccess {
                get {
                    try {
                        return ((bool)(this[this.tableSentenceView.PCFGSuccessColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“PCFGSuccess”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.PCFGSuccessColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool PCFGCorrect {
                get {
                    try {
                        return ((bool)(this[this.tableSentenceView.PCFGCorrectColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“PCFGCorrect”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.PCFGCorrectColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string TELRARATree {
                get {
                    try {
                        return ((string)(this[this.tableSentenceView.TELRARATreeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“TELRARATree”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.TELRARATreeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Clinched {
                get {
                    try {
                        return ((bool)(this[this.tableSentenceView.ClinchedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“Clinched”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.ClinchedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Caliber {
                get {
                    try {
                        return ((string)(this[this.tableSentenceView.CaliberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("表“SentenceView”中列“Caliber”的值为 DBNull。", e);
                    }
                }
                set {
                    this[this.tableSentenceView.CaliberColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSourceIdNull() {
                return this.IsNull(this.tableSentenceView.SourceIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSourceIdNull() {
                this[this.tableSentenceView.SourceIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSemanticTreeNull() {
                return this.IsNull(this.tableSentenceView.SemanticTreeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSemanticTreeNull() {
                this[this.tableSentenceView.SemanticTreeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWordsSegmentNull() {
                return this.IsNull(this.tableSentenceView.WordsSegmentColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWordsSegmentNull() {
                this[this.tableSentenceView.WordsSegmentColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSegmentPatternNull() {
                return this.IsNull(this.tableSentenceView.SegmentPatternColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSegmentPatternNull() {
                this[this.tableSentenceView.SegmentPatternColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRevisedTreeNull() {
                return this.IsNull(this.tableSentenceView.RevisedTreeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRevisedTreeNull() {
                this[this.tableSentenceView.RevisedTreeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsComputedTreeNull() {
                return this.IsNull(this.tableSentenceView.ComputedTreeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetComputedTreeNull() {
                this[this.tableSentenceView.ComputedTreeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSuccessNull() {
                return this.IsNull(this.tableSentenceView.SuccessColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSuccessNull() {
                this[this.tableSentenceView.SuccessColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsResultTreeNull() {
                return this.IsNull(this.tableSentenceView.ResultTreeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetResultTreeNull() {
                this[this.tableSentenceView.ResultTreeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsProcessTimeNull() {
                return this.IsNull(this.tableSentenceView.ProcessTimeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetProcessTimeNull() {
                this[this.tableSentenceView.ProcessTimeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWordsNumberNull() {
                return this.IsNull(this.tableSentenceView.WordsNumberColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWordsNumberNull() {
                this[this.tableSentenceView.WordsNumberColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCorrectSegmentNumberNull() {
                return this.IsNull(this.tableSentenceView.CorrectSegmentNumberColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCorrectSegmentNumberNull() {
                this[this.tableSentenceView.CorrectSegmentNumberColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCorrectWordTypeNumberNull() {
                return this.IsNull(this.tableSentenceView.CorrectWordTypeNumberColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCorrectWordTypeNumberNull() {
                this[this.tableSentenceView.CorrectWordTypeNumberColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFENSALIXConsistantNull() {
                return this.IsNull(this.tableSentenceView.FENSALIXConsistantColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFENSALIXConsistantNull() {
                this[this.tableSentenceView.FENSALIXConsistantColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsConsistantNull() {
                return this.IsNull(this.tableSentenceView.ConsistantColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetConsistantNull() {
                this[this.tableSentenceView.ConsistantColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsEnableNull() {
                return this.IsNull(this.tableSentenceView.EnableColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetEnableNull() {
                this[this.tableSentenceView.EnableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsICTCCCCCorrectNull() {
                return this.IsNull(this.tableSentenceView.ICTCCCCCorrectColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetICTCCCCCorrectNull() {
                this[this.tableSentenceView.ICTCCCCCorrectColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsICTCWordsNumberNull() {
                return this.IsNull(this.tableSentenceView.ICTCWordsNumberColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetICTCWordsNumberNull() {
                this[this.tableSentenceView.ICTCWordsNumberColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUNLUCorrectNull() {
                return this.IsNull(this.tableSentenceView.UNLUCorrectColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUNLUCorrectNull() {
                this[this.tableSentenceView.UNLUCorrectColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPCFGSuccessNull() {
                return this.IsNull(this.tableSentenceView.PCFGSuccessColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPCFGSuccessNull() {
                this[this.tableSentenceView.PCFGSuccessColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPCFGCorrectNull() {
                return this.IsNull(this.tableSentenceView.PCFGCorrectColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPCFGCorrectNull() {
                this[this.tableSentenceView.PCFGCorrectColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTELRARATreeNull() {
                return this.IsNull(this.tableSentenceView.TELRARATreeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTELRARATreeNull() {
                this[this.tableSentenceView.TELRARATreeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsClinchedNull() {
                return this.IsNull(this.tableSentenceView.ClinchedColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetClinchedNull() {
                this[this.tableSentenceView.ClinchedColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCaliberNull() {
                return this.IsNull(this.tableSentenceView.CaliberColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCaliberNull() {
                this[this.tableSentenceView.CaliberColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///行更改事件的行结构
        ///</summary>
        public delegate void SentenceViewRowChangeEventHandler(object sender, SentenceViewRowChangeEvent e);

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class SentenceViewRowChangeEvent : global::System.EventArgs {
            
            private SentenceViewRow eventRow;

            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SentenceViewRowChangeEvent(SentenceViewRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SentenceViewRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
    }
}

#pragma warning restore 1591
