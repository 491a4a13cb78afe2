/*
 * xUnit tests for result handling against the store behind Consts.CloudantHelper. Results are
 * saved and registered by hand, then MainViewModel and EvalResultInputViewModel are checked for
 * listing, searching, loading, formula calculation, parameter validation and deletion. Each name
 * carries a new Guid, so runs do not collide with documents left by earlier runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PeldeLio.IndexEvalSystem.Common;
using PeldeLio.IndexEvalSystem.Model;
using PeldeLio.IndexEvalSystem.ViewModel;
using Xunit;

namespace PeldeLio.IndexEvalSystem.Tests
{
    /// <summary>
    /// 考核结果的录入、列表、查找与删除
    /// </summary>
    public class EvalResultTests
    {
        /// <summary>
        /// 与 CtrlEvalResultInput.SaveResult 一样保存结果文档并登记到 results
        /// </summary>
        private static void SaveResult(string name, EvaluationModel model)
        {
            Consts.CloudantHelper.CreateOrUpdateTable<EvaluationModel>(name, model);
            var tables = Consts.CloudantHelper.ReadTable<Tables>("results");
            tables.List.Add(new TableModel() { Name = name });
            Consts.CloudantHelper.CreateOrUpdateTable<Tables>("results", tables);
        }

        [Fact]
        public void Start_ListsSavedTablesAndResults()
        {
            var table = "启动" + Guid.NewGuid();
            EvalTableTests.SaveNewTable(table);
            var result = table + "_1_20261211";
            SaveResult(result, new EvaluationModel() { TableName = table });

            // MainViewModel reads both lists in its constructor, so it has to be created after the
            // saves.
            var main = new MainViewModel();

            Assert.Contains(main.TableNames, t => t.Name == table);
            Assert.Contains(main.ResultsNames, t => t.Name == result);
        }

        [Fact]
        public void SearchResult_FindsLowercasedPartOfName()
        {
            var id = Guid.NewGuid().ToString("N");
            SaveResult("Month" + id, new EvaluationModel());
            SaveResult("Week" + id, new EvaluationModel());

            var found = new MainViewModel().SearchResult("month");

            Assert.Contains(found, t => t.Name == "Month" + id);
            // Both names share the id, so only the Month part can tell them apart.
            Assert.DoesNotContain(found, t => t.Name == "Week" + id);
        }

        [Fact]
        public void LoadEvaluationTable_GivesQuotasWithTypeAndWeight()
        {
            var table = "考核" + Guid.NewGuid();
            EvalTableTests.SaveNewTable(table);

            var vm = new EvalResultInputViewModel();
            vm.LoadEvaluationTable(table);

            Assert.Equal(table, vm.EvaluationModel.TableName);
            Assert.Equal(new[] { "完成率", "满意度" }, vm.EvaluationModel.QuotoList.Select(q => q.Name));
            // SaveNewTable gives the quotas weights 0.6 and 0.4, yet the labels show 0.8 and 0.2,
            // the table's default shares. So TypeAndWeight takes the share of the quota's list,
            // not the quota's own weight.
            Assert.Equal(new[] { "量化(0.8)", "定性(0.2)" }, vm.EvaluationModel.QuotoList.Select(q => q.TypeAndWeight));
        }

        [Fact]
        public void CalculateFormula_ReplacesEachParameterByItsValue()
        {
            var quota = new QuotaDTO()
            {
                Formula = "a*100/ab",
                Parameter = new List<ParameterDTO>()
                {
                    new ParameterDTO() { Name = "a", Value = "3" },
                    new ParameterDTO() { Name = "ab", Value = "4" }
                }
            };

            // Parameter a is a prefix of ab, so ab has to be replaced as a whole: 3*100/4 gives
            // 75.
            Assert.Equal(75.0, Convert.ToDouble(new EvalResultInputViewModel().CalculateFormula(quota)));
        }

        [Fact]
        public void ParameterValue_MustBeWholeNumber()
        {
            var p = new ParameterDTO();
            // An unset value counts as valid, which is why CtrlParaLayout checks for null itself.
            Assert.Null(p["Value"]);
            p.Value = "12";
            Assert.Null(p["Value"]);
            p.Value = "1.5";
            Assert.Equal("请输入整数", p["Value"]);
        }

        [Fact]
        public void DeleteResult_RemovesItFromListAndDatabase()
        {
            var name = "结果" + Guid.NewGuid();
            SaveResult(name, new EvaluationModel() { TableName = "表" });

            var main = new MainViewModel();
            main.DeleteResultTable(name);

            Assert.DoesNotContain(main.ResultsNames, t => t.Name == name);
            Assert.DoesNotContain(Consts.CloudantHelper.ReadTable<Tables>("results").List, t => t.Name == name);
            // Reading a deleted document gives an empty model with a null TableName, not null.
            Assert.Null(Consts.CloudantHelper.ReadTable<EvaluationModel>(name).TableName);
        }
    }
}
