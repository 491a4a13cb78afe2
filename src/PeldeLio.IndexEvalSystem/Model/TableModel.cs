/*
 * Models the list document that names the saved evaluation tables. Tables is read and written by
 * CloudantHelper, under the id "tables" in the view models, and each TableModel carries one table
 * name.
 */
using System.Collections.Generic;

namespace PeldeLio.IndexEvalSystem.Model
{
    public class TableModel : BaseModel
    {
        public TableModel()
        {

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

    }

    /// <summary>
    /// Cloudant 表格类
    /// </summary>
    public class Tables
    {
        public Tables()
        {
            // Starts empty so the view models can add names to the list.
            list = new List<TableModel>();
        }

        string rev;
        /// <summary>
        /// 修改依据
        /// </summary>
        public string _rev
        {
            get { return rev; }
            set { rev = value; }
        }

        List<TableModel> list;
        /// <summary>
        /// 列表数据
        /// </summary>
        public List<TableModel> List
        {
            get { return list; }
            set { list = value; }
        }
    }
}
