/*
 * xUnit tests for evaluation tables. SaveNewTable builds a table the way the edit dialog does. The
 * tests check the blank defaults, listing, reloading and overwriting, the view model's validation
 * messages, and deletion. One test deletes the tables document outright, and every test reads or
 * writes the shared list documents.
 */
using System;
using System.Linq;
using System.Net.Http;
using PeldeLio.IndexEvalSystem.Common;
using PeldeLio.IndexEvalSystem.Model;
using PeldeLio.IndexEvalSystem.ViewModel;
using Xunit;

// 各测试共用替身中的 tables、results 文档，依次运行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PeldeLio.IndexEvalSystem.Tests
{
    /// <summary>
    /// 考核表的新建、编辑、校验与删除
    /// </summary>
    public class EvalTableTests
    {
        /// <summary>
        /// Loads a blank table first so that each list has its one empty quota, then names and
        /// weights those quotas and saves. EvalResultTests reuses this helper.
        /// </summary>
        internal static EvalTableEditViewModel SaveNewTable(string name)
        {
            var vm = new EvalTableEditViewModel();
            vm.LoadEvaluationTable();
            vm.TableName = name;
            vm.QualityQuotoList[0].Name = "完成率";
            vm.QualityQuotoList[0].Weight = 0.6;
            vm.QuantityQuotoList[0].Name = "满意度";
            vm.QuantityQuotoList[0].Weight = 0.4;
            vm.SaveTable();
            return vm;
        }

        [Fact]
        public void NewTable_HasEmptyQuotasAndDefaultShares_AndSavedTableIsListed()
        {
            // 首次启动时还没有 tables 文档
            Consts.CloudantHelper.DeleteTable("tables", "tables");
            // Without the tables document, MainViewModel still builds, with an empty table list.
            Assert.Empty(new MainViewModel().TableNames);

            var vm = new EvalTableEditViewModel();
            vm.LoadEvaluationTable();
            Assert.Single(vm.QualityQuotoList);
            Assert.Single(vm.QuantityQuotoList);
            Assert.Equal(0.8, vm.QualityQuotoPercent);
            Assert.Equal(0.2, vm.QuantityQuotoPercent);

            var name = "新表" + Guid.NewGuid();
            SaveNewTable(name);

            Assert.Contains(new MainViewModel().TableNames, t => t.Name == name);

            // 服务器拒绝写入（名称以下划线开头）时报错，且不登记到列表
            Assert.ThrowsAny<HttpRequestException>(() => SaveNewTable("_" + name));
            // A save rejected by the server must leave the table list without that name.
            Assert.DoesNotContain(new MainViewModel().TableNames, t => t.Name == "_" + name);
        }

        [Fact]
        public void EditTable_LoadsWhatWasSaved_AndSavingAgainOverwrites()
        {
            var name = "编辑" + Guid.NewGuid();
            SaveNewTable(name);

            var vm = new EvalTableEditViewModel() { TableName = name };
            vm.LoadEvaluationTable();
            Assert.Equal("完成率", vm.QualityQuotoList.Single().Name);
            Assert.Equal("满意度", vm.QuantityQuotoList.Single().Name);
            // Quotas loaded from a saved table show the double-click prompt in Custom.
            Assert.Equal("双击录入", vm.QualityQuotoList[0].Custom);

            vm.QualityQuotoList[0].Name = "及时率";
            vm.QualityQuotoPercent = 0.7;
            vm.QuantityQuotoPercent = 0.3;
            vm.SaveTable();

            var again = new EvalTableEditViewModel() { TableName = name };
            again.LoadEvaluationTable();
            Assert.Equal("及时率", again.QualityQuotoList.Single().Name);
            Assert.Equal(0.7, again.QualityQuotoPercent);
            Assert.Equal(0.3, again.QuantityQuotoPercent);
            // Saving again under the same name must not register the name a second time.
            Assert.Single(new MainViewModel().TableNames, t => t.Name == name);
        }

        [Fact]
        public void TableRules_NameAndShares()
        {
            var vm = new EvalTableEditViewModel() { TableName = " ", QualityQuotoPercent = 0.8, QuantityQuotoPercent = 0.2 };
            // A name made only of whitespace counts as empty.
            Assert.Equal("考核项目名称不能为空", vm["TableName"]);

            vm.TableName = "表";
            Assert.Null(vm["TableName"]);
            Assert.Null(vm["QualityQuotoPercent"]);
            Assert.Null(vm["QuantityQuotoPercent"]);

            vm.QualityQuotoPercent = 1.2;
            vm.QuantityQuotoPercent = -0.5;
            // 1.2 plus -0.5 is 0.7, which is under 1, so this message comes from the single-share
            // rule and not from the sum rule.
            Assert.Equal("量化指标占比不能超过1", vm["QualityQuotoPercent"]);

            vm.QualityQuotoPercent = -0.5;
            vm.QuantityQuotoPercent = 1.2;
            Assert.Equal("定性指标占比不能超过1", vm["QuantityQuotoPercent"]);

            vm.QualityQuotoPercent = 0.6;
            vm.QuantityQuotoPercent = 0.6;
            // 0.6 plus 0.6 is 1.2, so the sum rule reports the same message under both keys, and
            // the edit dialog's save handler checks both keys.
            Assert.Equal("定性指标与量化指标占比只和不能超过1", vm["QualityQuotoPercent"]);
            Assert.Equal("定性指标与量化指标占比只和不能超过1", vm["QuantityQuotoPercent"]);
        }

        [Fact]
        public void DeleteTable_RemovesItFromListAndDatabase()
        {
            var name = "删除" + Guid.NewGuid();
            SaveNewTable(name);

            var main = new MainViewModel();
            main.DeleteEvalTable(name);

            Assert.DoesNotContain(main.TableNames, t => t.Name == name);
            Assert.DoesNotContain(Consts.CloudantHelper.ReadTable<Tables>("tables").List, t => t.Name == name);
            // A deleted table reads back as a model whose Quota list is empty, not null.
            Assert.Empty(Consts.CloudantHelper.ReadTable<EvaluationQuotaDTO>(name).Quota);
        }
    }
}
