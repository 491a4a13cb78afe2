/*
 * Holds the data entered for one evaluation: the quota rows loaded from a table document,
 * free-text descriptions, signatures with their times, the evaluation count and the scores. Most
 * setters raise PropertyChanged so bound WPF controls refresh. TableName does not, so a binding to
 * it keeps the value it first read. IDataErrorInfo supplies per-property validation messages to
 * bindings that ask for them.
 */
using System.Collections.ObjectModel;

namespace PeldeLio.IndexEvalSystem.Model
{
    public class EvaluationModel : BaseModel, System.ComponentModel.IDataErrorInfo
    {

        public EvaluationModel()
        {
            // The list is created here, and EvalResultInputViewModel clears and refills this same
            // instance, relying on ObservableCollection's own change events instead of
            // PropertyChanged.
            QuotoList = new ObservableCollection<QuotaDTO>();
        }

        ObservableCollection<QuotaDTO> quotoList;
        public ObservableCollection<QuotaDTO> QuotoList
        {
            get
            {
                return quotoList;
            }
            set
            {
                quotoList=value;
                // Replacing the whole collection raises PropertyChanged so bindings move to the
                // new instance.
                this.RaisePropertyChanged("QuotoList");
            }
        }


        string tableName;
        public string TableName
        {
            get
            {
                return tableName;
            }
            set
            {
                // Raises no notification; LoadEvaluationTable sets it before refilling the quota
                // list.
                tableName = value;
            }
        }

        string pointsDeductionDescription;
        /// <summary>
        /// 扣分描述
        /// </summary>
        public string PointsDeductionDescription
        {
            get { return pointsDeductionDescription; }
            set
            {
                pointsDeductionDescription = value;
                this.RaisePropertyChanged("PointsDeductionDescription");
            }
        }

        string keyEventDescription;
        /// <summary>
        /// 特殊事件描述
        /// </summary>
        public string KeyEventDescription
        {
            get { return keyEventDescription; }
            set
            {
                keyEventDescription = value;
                this.RaisePropertyChanged("KeyEventDescription");
            }
        }

        string otherDescription;
        /// <summary>
        /// 其它描述
        /// </summary>
        public string OtherDescription 
        {
            get { return otherDescription; }
            set
            {
                otherDescription = value;
                this.RaisePropertyChanged("OtherDescription");
            }
        }

        /// <summary>
        /// Kept as text; EvalResultInputViewModel fills it with DateTime.Now.ToString(), so its
        /// format follows the current culture.
        /// </summary>
        string evaluationTime;
        /// <summary>
        /// 考核时间
        /// </summary>
        public string EvaluationTime
        {
            get { return evaluationTime; }
            set
            {
                evaluationTime = value;
                this.RaisePropertyChanged("EvaluationTime");
            }
        }

        string clientBossSign;
        /// <summary>
        /// 委托单位领导签字
        /// </summary>
        public string ClientBossSign
        {
            get { return clientBossSign; }
            set
            {
                clientBossSign = value;
                this.RaisePropertyChanged("ClientBossSign");
            }
        }

        /// <summary>
        /// Text like EvaluationTime, also defaulted to the current time by
        /// EvalResultInputViewModel.
        /// </summary>
        string clientBossSignTime;
        /// <summary>
        /// 委托单位签字时间
        /// </summary>
        public string ClientBossSignTime
        {
            get { return clientBossSignTime; }
            set
            {
                clientBossSignTime = value;
                this.RaisePropertyChanged("ClientBossSignTime");
            }
        }

        string serverBossSign;
        /// <summary>
        /// 受托单位领导签字
        /// </summary>
        public string ServerBossSign
        {
            get { return serverBossSign; }
            set
            {
                serverBossSign = value;
                this.RaisePropertyChanged("ServerBossSign");
            }
        }

        string serverBossSignTime;
        /// <summary>
        /// 受托单位签字时间
        /// </summary>
        public string ServerBossSignTime
        {
            get { return serverBossSignTime; }
            set
            {
                serverBossSignTime = value;
                this.RaisePropertyChanged("ServerBossSignTime");
            }
        }

        /// <summary>
        /// Set to 1 by EvalResultInputViewModel's constructor.
        /// </summary>
        int evaluationIndex;
        /// <summary>
        /// 月度次数
        /// </summary>
        public int EvaluationIndex
        {
            get { return evaluationIndex; }
            set
            {
                evaluationIndex = value;
                this.RaisePropertyChanged("EvaluationIndex");
            }
        }

        double evaluationScore;
        /// <summary>
        /// 考核分数
        /// </summary>
        public double EvaluationScore
        {
            get { return evaluationScore; }
            set
            {
                evaluationScore = value;
                this.RaisePropertyChanged("EvaluationScore");
            }
        }

        double evaluationAverageScore;
        /// <summary>
        /// 月度平均分
        /// </summary>
        public double EvaluationAverageScore
        {
            get { return evaluationAverageScore; }
            set
            {
                evaluationAverageScore = value;
                this.RaisePropertyChanged("EvaluationAverageScore");
            }
        }
        #region IDataErrorInfo成员

        /// <summary>
        /// Returns an error message for the named property, or null when it is valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // Only EvaluationIndex is checked; any other column name yields null, meaning no
                // error.
                int intPara = 0;
                if (columnName == "EvaluationIndex" && !int.TryParse(this.EvaluationIndex.ToString(), out intPara))
                {
                    return "请输入整数";
                }
                return null;
            }
        }

        public string Error
        {
            // An empty string reports no object-level error; all validation is per property.
            get { return string.Empty; }
        }
        #endregion
    }
}
