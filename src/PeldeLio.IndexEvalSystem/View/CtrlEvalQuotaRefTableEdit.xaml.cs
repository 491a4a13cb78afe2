/*
 * Edits a quota's score reference table: a table name plus rows pairing a level with a score range
 * and an optional definition. Quoto must be set before loading, and CloseAction before a button is
 * clicked. Loading fills an observable collection from the quota, seeding default rows when the
 * quota has none. Save replaces the quota's rows with the non-empty grid rows.
 */
using PeldeLio.IndexEvalSystem.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace PeldeLio.IndexEvalSystem.View
{
    /// <summary>
    /// CtrlEvalQuotaRefTableEdit.xaml 的交互逻辑
    /// </summary>
    public partial class CtrlEvalQuotaRefTableEdit : UserControl
    {
        public CtrlEvalQuotaRefTableEdit()
        {
            InitializeComponent();
            this.Loaded += CtrlEvalQuotaRefTableEdit_Loaded;
        }

        void CtrlEvalQuotaRefTableEdit_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtRefTableName.Text = Quoto.ReferenceTableName;
            referenceTable = new ObservableCollection<ScoreReferenceDTO>();


            // When the quota has no reference table, the list is created here so Save can clear
            // it. Six default levels are also offered, with descending score ranges starting at
            // 100.
            if (Quoto.ScoreReferenceTable == null)
            {
                this.Quoto.ScoreReferenceTable = new List<ScoreReferenceDTO>();
                referenceTable.Add(new ScoreReferenceDTO() { Level = "卓越", Score = "100-95" });
                referenceTable.Add(new ScoreReferenceDTO() { Level = "优秀", Score = "95-90" });
                referenceTable.Add(new ScoreReferenceDTO() { Level = "良好", Score = "90-80" });
                referenceTable.Add(new ScoreReferenceDTO() { Level = "一般", Score = "80-70" });
                referenceTable.Add(new ScoreReferenceDTO() { Level = "合格", Score = "70-60" });
                referenceTable.Add(new ScoreReferenceDTO() { Level = "差", Score = "60分以下" });
            }

            foreach (var item in this.Quoto.ScoreReferenceTable)
            {
                // Each stored row is wrapped in a new ScoreReferenceDTO, and that object is what
                // the grid edits.
                referenceTable.Add(new ScoreReferenceDTO(item));
            }

            this.gcReference.ItemsSource = referenceTable;
        }

        public QuotaDTO Quoto;
        ObservableCollection<ScoreReferenceDTO> referenceTable;

        public Action CloseAction;

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            CloseAction();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Save();
            CloseAction();
        }

        public void Save()
        {
            this.Quoto.ReferenceTableName = this.txtRefTableName.Text;
            // Clearing before the refill keeps rows that were deleted in the grid from surviving
            // the save.
            Quoto.ScoreReferenceTable.Clear();

            foreach (var item in this.gcReference.ItemsSource)
            {
                var dto = item as ScoreReferenceDTO;

                // A row is skipped only when Level, Score and Definition are all empty. A row with
                // any one of them filled is kept.
                if (dto.Level.Length == 0 && dto.Score.Length == 0 && (dto.Definition == null || dto.Definition.Length == 0))
                {
                    continue;
                }

                this.Quoto.ScoreReferenceTable.Add(dto);
            }
        }
    }
}
