/*
 * Backs the result-entry screen. It owns one EvaluationModel, fills its quota list from a table
 * document in the store, and computes a quota's score from its formula. CalculateFormula needs a
 * QuotaDTO whose Formula and Parameter are set.
 */
using PeldeLio.IndexEvalSystem.Common;
using PeldeLio.IndexEvalSystem.Model;
using System;
using System.Data;
using System.Linq;



namespace PeldeLio.IndexEvalSystem.ViewModel
{
    public class EvalResultInputViewModel : BaseViewModel
    {
        EvaluationModel evaluationModel;
        /// <summary>
        /// 考核结果数据对象模型
        /// </summary>
        public EvaluationModel EvaluationModel
        {
            get { return evaluationModel; }
            set { evaluationModel = value; }
        }

        public EvalResultInputViewModel()
        {
            evaluationModel = new EvaluationModel();

            evaluationModel.EvaluationIndex = 1;
            // The signature and evaluation times default to now, as culture-formatted text.
            evaluationModel.ServerBossSignTime = DateTime.Now.ToString();
            evaluationModel.ClientBossSignTime = DateTime.Now.ToString();
            evaluationModel.EvaluationTime=DateTime.Now.ToString();
        }

        public void LoadEvaluationTable(string tableName)
        {
            evaluationModel.TableName = tableName;
            // Cleared before reading, so an empty load leaves no rows from the previous table.
            evaluationModel.QuotoList.Clear();

            EvaluationQuotaDTO model = Consts.CloudantHelper.ReadTable<EvaluationQuotaDTO>(tableName);
            // If the document gives no quota list, the model keeps only the new table name.
            if (model == null || model.Quota == null)
                return;
            foreach (var item in model.Quota)
            {
                item.TypeAndWeight = string.Format("{0}({1})", item.Type, item.Typeweight);
                evaluationModel.QuotoList.Add(item);
            }
        }

        /// <summary>
        /// 计算指标公式的得分：公式中的参数名替换为参数值后求值
        /// </summary>
        /// <param name="quota">指标</param>
        /// <returns>得分</returns>
        public string CalculateFormula(QuotaDTO quota)
        {
            string formula = quota.Formula;
            // The longest names are replaced first so a name inside another does not clobber it.
            // With parameters AB=3 and A=2, "AB+A" becomes "3+A" and then "3+2"; replacing A first
            // would give "2B+2".
            foreach (var item in quota.Parameter.OrderByDescending(p => p.Name.Length))
            {
                formula = formula.Replace(item.Name, item.Value);
            }
            // DataTable.Compute evaluates the substituted text; for example "3+2" yields 5,
            // returned as "5". Text that is not a valid expression throws.
            return Convert.ToString(new DataTable().Compute(formula, null));
        }

    }
}
