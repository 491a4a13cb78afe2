/*
 * Defines the JSON shape of an evaluation table document. EvaluationQuotaDTO holds the quota rows.
 * Each QuotaDTO describes one indicator with its type weight, formula, parameters and score
 * reference rows. Newtonsoft maps these by public property name when CloudantHelper reads or
 * writes them. On QuotaDTO only Mode, Formula and Score raise PropertyChanged, and on ParameterDTO
 * only Name and Value.
 */
using System;
using System.Collections.Generic;

namespace PeldeLio.IndexEvalSystem.Model
{
    public class EvaluationQuotaDTO
    {
        public EvaluationQuotaDTO()
        {
            // Starts empty so callers can Add rows; a document whose Quota is null replaces it
            // with null, which is why EvalResultInputViewModel checks for null.
            this.Quota = new List<QuotaDTO>();
        }

        public List<QuotaDTO> Quota { get; set; }

    }


    public class QuotaDTO : BaseModel
    {
        public QuotaDTO()
        {

        }

        /// <summary>
        /// Display text joining Type and Typeweight; for example Type "量化" with 0.8 gives
        /// "量化(0.8)". EvalResultInputViewModel fills it, and it is serialized like the other
        /// properties.
        /// </summary>
        string typeAndWeight;
        public string TypeAndWeight
        {
            get { return typeAndWeight; }
            set { typeAndWeight = value; }
        }

        /// <summary>
        /// EvalTableEditViewModel writes "量化" or "定性" here on save and splits rows by this value on
        /// load; any other value goes to its second list.
        /// </summary>
        string type;
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// The weight of this row's type; on save every row of one type gets the same value.
        /// </summary>
        double typeweight;
        public double Typeweight
        {
            get { return typeweight; }
            set { typeweight = value; }
        }

        string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        string mode;
        public string Mode 
        {
            get { return mode; }
            set 
            { 
                mode = value;
                this.RaisePropertyChanged("Mode");
            }
        }

        string definition;
        public string Definition
        {
            get { return definition; }
            set { definition = value; }
        }

        string indicator;
        public string Indicator
        {
            get { return indicator; }
            set { indicator = value; }
        }

        double weight;
        public double Weight
        {
            get { return weight; }
            set { weight = value; }
        }

        string cycle;
        public string Cycle
        {
            get { return cycle; }
            set { cycle = value; }
        }

        string remarks;
        public string Remarks
        {
            get { return remarks; }
            set { remarks = value; }
        }

        /// <summary>
        /// Arithmetic expression over parameter names; CalculateFormula substitutes the parameter
        /// values and evaluates the result with DataTable.Compute.
        /// </summary>
        string formula;
        public string Formula
        {
            get { return formula; }
            set
            {
                formula = value;
                this.RaisePropertyChanged("Formula");
            }
        }

        /// <summary>
        /// Has no default, so it is null until set or deserialized; CalculateFormula enumerates it
        /// and needs it set.
        /// </summary>
        List<ParameterDTO> parameter;
        public List<ParameterDTO> Parameter
        {
            get { return parameter; }
            set { parameter = value; }
        }

        string referenceTableName;
        public string ReferenceTableName
        {
            get { return referenceTableName; }
            set { referenceTableName = value; }
        }

        List<ScoreReferenceDTO> scoreReferenceTable;
        public List<ScoreReferenceDTO> ScoreReferenceTable
        {
            get { return scoreReferenceTable; }
            set { scoreReferenceTable = value; }
        }

        /// <summary>
        /// Kept as text so it can hold the string that CalculateFormula returns.
        /// </summary>
        string score;
        public string Score
        {
            get { return score; }
            set
            {
                score = value;
                this.RaisePropertyChanged("Score");
            }
        }

        /// <summary>
        /// Set to "双击录入" on every row when the edit screen loads a table.
        /// </summary>
        string custom;
        public string Custom
        {
            get { return custom; }
            set { custom = value; }
        }

    }

    public class ScoreReferenceDTO
    {
        public ScoreReferenceDTO()
        {

        }
        /// <summary>
        /// Copies the three strings one by one into a separate row object.
        /// </summary>
        public ScoreReferenceDTO(ScoreReferenceDTO item)
        {
            this.Level = item.Level;
            this.Definition = item.Definition;
            this.Score = item.Score;
        }

        string level;
        public string Level
        {
            get { return level; }
            set { level = value; }
        }

        string definition;
        public string Definition
        {
            get { return definition; }
            set { definition = value; }
        }

        string score;
        public string Score
        {
            get { return score; }
            set { score = value; }
        }
    }

    /// <summary>
    /// One named parameter of a quota formula; IDataErrorInfo requires Value to be integer text.
    /// </summary>
    public class ParameterDTO:BaseModel, System.ComponentModel.IDataErrorInfo
    {
        public ParameterDTO()
        {

        }

        string index;
        public string Index
        {
            get { return index; }
            set { index = value; }
        }

        string name;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        string pValue;
        public string Value
        {
            get { return pValue; }
            set
            {
                pValue = value;
                this.RaisePropertyChanged("Value");
            }
        }

        #region IDataErrorInfo成员

        public string this[string columnName]
        {
            get
            {
                // A null Value is never flagged, but an empty string is, because it fails
                // int.TryParse.
                if (Value == null)
                    return null;
                int intPara = 0;
                // Text such as "12" passes; "1.5" or "abc" returns the message.
                if (columnName == "Value" && !int.TryParse(this.Value, out intPara))
                {
                    return "请输入整数";
                }
                return null;
            }
        }

        public string Error
        {
            get { return string.Empty; }
        }
        #endregion
    }
}
