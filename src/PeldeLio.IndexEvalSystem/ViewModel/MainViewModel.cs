/*
 * Holds the lists of evaluation tables and saved results that the main window shows, read from the
 * Cloudant "tables" and "results" entries. Both lists load on construction. The delete methods
 * remove an entry and then reload the matching list.
 */
using PeldeLio.IndexEvalSystem.Common;
using PeldeLio.IndexEvalSystem.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PeldeLio.IndexEvalSystem.ViewModel
{
    public class MainViewModel : BaseViewModel
    {
        public MainViewModel()
        {
            ResultsNames = new ObservableCollection<TableModel>();
            TableNames = new ObservableCollection<TableModel>();
            LoadTable();
            LoadResult();
        }

        public void LoadResult()
        {
            // If "results" is missing or has no list, the method returns and the current entries
            // stay as they are.
            var rs = Consts.CloudantHelper.ReadTable<Tables>("results");
            if (rs == null || rs.List == null)
                return;

            // The bound collection is refilled in place, so views already holding it see the
            // change.
            ResultsNames.Clear();
            foreach (var item in rs.List)
            {
                ResultsNames.Add(item);
            }
        }

        public void LoadTable()
        {
            var rs = Consts.CloudantHelper.ReadTable<Tables>("tables");
            // Unlike LoadResult, this method swaps in a new collection. The setter then raises
            // TableNames so bindings pick it up.
            this.TableNames = new ObservableCollection<TableModel>();
            foreach (var item in rs.List)
            {
                this.TableNames.Add(item);
            }
        }


        public ObservableCollection<TableModel> SearchResult(string condition)
        {
            var result = new ObservableCollection<TableModel>();
            foreach (var item in ResultsNames)
            {
                // Only the stored name is lowercased, so condition must be lowercase to match. For
                // example, "Q1Report" matches "q1" but not "Q1".
                if(item.Name.ToLower().Contains(condition))
                {
                    result.Add(item);
                }
            }
            return result;
        }

        private ObservableCollection<TableModel> tableNames;
        public ObservableCollection<TableModel> TableNames
        {
            get
            {
                return tableNames;
            }
            set
            {
                this.tableNames = value;
                RaisePropertyChanged("TableNames");
            }
        }

        private ObservableCollection<TableModel> resultsNames;
        public ObservableCollection<TableModel> ResultsNames
        {
            get
            {
                return resultsNames;
            }
            set
            {
                this.resultsNames = value;
                RaisePropertyChanged("ResultsNames");
            }
        }

        internal void DeleteEvalTable(string tableName)
        {
            // Deletion is handed to EvalTableEditViewModel; the list is then reread so the removed
            // table disappears.
            new EvalTableEditViewModel() { TableName = tableName }.DeleteTable();
            LoadTable();
        }

        internal void DeleteResultTable(string tableName)
        {
            Consts.CloudantHelper.DeleteTable("results", tableName);
            LoadResult();
        }
    }
}
