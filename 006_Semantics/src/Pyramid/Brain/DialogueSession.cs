using System;
using System.Collections;



namespace Pyramid.Brain
{
    using KnowledgeBase;
    using Semantics.Brain;
    using KnowledgeBase.Pattern;
    using Pyramid.Omni;

    using Telvenex.Mind;
	#region 输入输出事件数据

	/// <returns>
	/// 输入输出事件数据
	/// </returns>
	#endregion
	public class DialogueSession
	{
        public int CorrespondentId;

        /// <summary>
        /// Created in the constructor with a back reference to this session; it produces answers,
        /// holds the logger and accumulates contribution counts and the score.
        /// </summary>
        public Correspondent Correspondent;

        string lang;
        public string Language
        {
            get
            {
                return this.lang;
            }
            set
            {
                this.lang = value;
            }
        }


        string ip;
        public string IP
        {
            get
            {
                return this.ip;
            }
            set
            {
                this.ip = value;
            }
        }


        /// <summary>
        /// 前语用模式
        /// </summary>
        SNPattern[] PragmaticPatterns = 
        {
            new SNPattern("请 行为",PragmaticType.Request)
        };


        /// <summary>
        /// Maps each QId to the IOEventArgs of that exchange; OnInput uses Add, so a repeated QId
        /// throws ArgumentException instead of replacing the entry.
        /// </summary>
        private Hashtable IOEventHashtable = new Hashtable();

        
        /// <summary>
        /// 输入输出事件记录表事件记录表
        /// </summary>
        public ListEnumerator IOEventsList
        {
            get
            {
                // Each read returns a new enumerator over the table's values; Hashtable defines no
                // order, so exchanges need not come back in input order.
                return new ListEnumerator(this.IOEventHashtable.GetEnumerator());
            }
        }


        /// <summary>
        ///  新消息事件处理委托
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		public delegate void IOEventHandler(DialogueSession sender, IOEventArgs e);
        /// <summary>
        /// Backing delegate for IOEvent; OnInput invokes it directly after a null check.
        /// </summary>
        private IOEventHandler ah;

        #region 输入输出事件参数
		/// <returns>
		/// 输入输出事件参数
		/// </returns>
		#endregion
		public class IOEventArgs : EventArgs
        {
            public QuestionAnswer.QAEventArgs IOParam;

            public IOEventArgs(QuestionAnswer.QAEventArgs ioparam)
            {
                this.IOParam = ioparam;
            }
        }
		#region 列表枚举器
		/// <returns>
		/// 列表枚举器
		/// </returns>
		#endregion
		public class ListEnumerator : IEnumerator
        {
            private IDictionaryEnumerator baseEnum;

            protected IDictionaryEnumerator BaseEnum
            {
                get
                {
                    return baseEnum;
                }
                set
                {
                    baseEnum = value;
                }
            }


            public ListEnumerator(IDictionaryEnumerator listEnum)
            {
                baseEnum = listEnum;
            }

            public virtual bool MoveNext()
            {
                return baseEnum.MoveNext();
            }

            object IEnumerator.Current
            {
                get
                {
                    // The non-generic Current yields the stored value rather than the
                    // DictionaryEntry, so the QId keys are not exposed to callers.
                    return baseEnum.Value;
                }
            }

            public IOEventArgs Current
            {
                get
                {
                    return (IOEventArgs)baseEnum.Value;
                }
            }

            public void Reset()
            {
                baseEnum.Reset();
            }

            /// <summary>
            /// Returning itself lets foreach, which finds GetEnumerator by pattern, walk the
            /// values; the walk is single-pass unless Reset is called.
            /// </summary>
            public IEnumerator GetEnumerator()
            {
                return this;
            }
        }        

		/// <summary>
		/// 新事件
		/// </summary>
		public event IOEventHandler IOEvent
		{
			// Synchronized makes add and remove lock on this instance, so concurrent subscribers
			// do not lose each other's handlers while the delegate is recombined.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add 
			{
				this.ah += value;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove 
			{
				this.ah -= value;
			}
		}


		public DialogueSession(int cid)
		{
            this.CorrespondentId = cid;
            this.Correspondent = new Correspondent(this,cid);
		}
        /// <summary>
        /// 取输入输出对象
        /// </summary>
        /// <param name="ioid"></param>
        /// <returns></returns>
        public RemotableIOParam GetRemoteIOParam(int ioid)
        {
            // ioid must be a QId that went through OnInput; for any other key the table returns
            // null and reading IOParam throws.
            return this.MakeRemotableIOParam(((IOEventArgs)this.IOEventHashtable[ioid]).IOParam);
        }

        /// <summary>
        /// 初始化
        /// </summary>
		public void Initialize(){
            SNPatternSet.LoadPatternSet(this.PragmaticPatterns);
		}

        public RemotableIOParam OnInput(string input)
        {
            QuestionAnswer.QAEventArgs o = DoInput(input);

            DialogueSession.IOEventArgs eventparam = new IOEventArgs(o);

            // The exchange is stored before subscribers run, so a handler can already fetch it
            // through GetRemoteIOParam.
            this.IOEventHashtable.Add(eventparam.IOParam.QId, eventparam);

            if (this.ah != null)
            {
                this.ah(this, eventparam);
            }

            RemotableIOParam rioparam = this.MakeRemotableIOParam(o);
            return rioparam;
        }


        private string GetPragmaticTypeText(PragmaticType type)
        {
            // KeywordSearch and Question share one label; any type without a case falls back to
            // its enum name.
            switch (type)
            {
                case PragmaticType.KeywordSearch:
                case PragmaticType.Question:
                    return "搜索关键字";
                case PragmaticType.Inquiry:
                    return "疑问问题";
                case PragmaticType.Request:
                    return "请求";
                case PragmaticType.Greet:
                    return "问候";
                case PragmaticType.Statement:
                    return "陈述";
                default:
                    return type.ToString();
            }
        }

        private RemotableIOParam MakeRemotableIOParam(QuestionAnswer.QAEventArgs io)
        {
            RemotableIOParam rIO = new RemotableIOParam();


            rIO.QId = io.QId;
            rIO.CId = this.CorrespondentId;
            rIO.ExceptionType = io.ExceptionType;
            rIO.Success = io.Success;
            rIO.Input = io.QuestionText;

            // The output carries the exchange id as a prefix: QId 7 with answer "hi" gives
            // "<IOID:7>hi", and a null answer gets the internal error text after the same prefix.
            rIO.Output = "<IOID:" + io.QId + ">";
            //  试图建立返回串
            if (io.Answer == null)
                rIO.Output += "内部错误:无效的应答";
            else
                rIO.Output += io.Answer;


            rIO.Hint = io.Hint;

            if (io.Unit != null)
            {
                rIO.PragmaticType = io.Unit.PragmaticType;
                rIO.PragmaticTypeText = this.GetPragmaticTypeText(io.Unit.PragmaticType);
            }


            // Only the ids of the hit nodes are sent, in hit order.
            System.Collections.Generic.List<int> subgraphs = new System.Collections.Generic.List<int>();
            for (int i = 0; i < io.Hits.Count; i++)
                subgraphs.Add(io.Hits[i].Id);
            rIO.HitNodes = subgraphs.ToArray();

            if (io.QuestionObject != null)
            {
                rIO.PragmaticType = io.QuestionObject.PragmaticType;
                rIO.QuestionType = io.QuestionObject.Type;
            }

            return rIO;
        }
        public QuestionAnswer.QAEventArgs DoInput(string input)
        {
            // This object is the result only on the catch paths; on success Act's return value
            // replaces it.
            QuestionAnswer.QAEventArgs result = new QuestionAnswer.QAEventArgs();
            result.QuestionText = input;
            PragmaticUnit unit = null;

            // Logged before the try, so the id exists even when processing fails; an exception
            // from the logging call itself is not caught here.
            int qid = this.Correspondent.coLogger.SaveQA(true, input, null, null, 1, this.CorrespondentId);
            
            try
            {
                PragmaticClassifier pclassifier = new PragmaticClassifier();
                unit = pclassifier.ParseWords(input, this.CorrespondentId);
                // Ties the unit to the logged exchange and its correspondent before Act sees it.
                unit.WordsId = qid;
                unit.CorrespondentId = this.CorrespondentId;

                result = this.Correspondent.Act(unit);
                // The contribution counters grow only on success; the catch paths leave them
                // unchanged.
                this.Correspondent.NodeContribution += System.Convert.ToInt32(result.NewNodeNumber);
                this.Correspondent.EdgeContribution += System.Convert.ToInt32(result.NewEdgeNumber);
            }
            catch (Pyramid.Omni.OmniController.ParseAmbiguityException ex)
            {
                // An ambiguous parse stores both candidate nodes on the result alongside the
                // exception message.
                result.Exception = ex;
                result.QNode = ex.First;
                result.AmbiguityNode = ex.Second;
                result.Answer = ex.Message;

            }
            catch (QuestionAnswer.UnknownConceptionException ex)
            {
                result.Exception = ex;
                result.Answer = ex.Message;
                // The hint names the unknown concept's value and asks the user to teach it.
                result.Hint = "请教我关于'"+ex.UnknownConception.Value+"'的知识!";
            }
            catch (System.Exception ex)
            {
                // Any other exception becomes answer text, and its full text is written to the
                // trace listeners.
                result.Exception = ex;
                result.Answer = "发生异常:" + ex.Message;
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }

            // Set after the try so that every path, success or caught failure, carries the input,
            // current score, unit and logged QId.
            result.QuestionText = input;
            result.TotalScore = this.Correspondent.TotalScore.ToString();
            result.Unit = unit;
            result.QId = qid;

            return result;
        }

        public void OnContactJoined()
        {

            // Ticks 0 is the default DateTime, meaning no earlier contact; otherwise the greeting
            // needs more than ten minutes since the last join, so rejoining after 11 minutes
            // greets and after 9 does not.
            if (this.LastContactTime.Ticks == 0 || System.DateTime.Now - this.LastContactTime > new TimeSpan(0,10,0))
            {
                this.MessengerSession.SendMessengerText("Welcome, " + this.Correspondent.NickName);
            }

            // Updated on every join, so joins that keep coming within ten minutes of each other
            // keep suppressing the greeting.
            this.LastContactTime = System.DateTime.Now;
        }

        /// <summary>
        /// Set from outside this class; OnContactJoined sends its greeting through it.
        /// </summary>
        public IMessengerSession MessengerSession;
        DateTime LastContactTime;

	}
}
