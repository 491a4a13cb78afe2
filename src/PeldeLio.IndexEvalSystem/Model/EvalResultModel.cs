/*
 * Plain data holder for a result's name, index and score, with no change notification.
 */
using System;

namespace PeldeLio.IndexEvalSystem.Model
{
    public class EvalResultModel
    {
        public EvalResultModel()
        {
        }

        public string Name { get; set; }

        public int Index { get; set; }

        public double Score { get; set; }

    }
}
