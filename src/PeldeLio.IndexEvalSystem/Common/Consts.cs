/*
 * Holds application-wide resource paths under the executable's folder, plus one shared
 * CloudantHelper for the "eval" database that the view models use for every read and write.
 */
using System;

namespace PeldeLio.IndexEvalSystem.Common
{
    public class Consts
    {
        public static string AppStartupPath = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// BaseDirectory ends with a separator, so simple concatenation gives a path under
        /// Resources.
        /// </summary>
        public static string EvaluationResultModelPath = string.Format("{0}Resources\\Result.xml", AppStartupPath);
        public static string EvaluationTablesPath = string.Format("{0}Resources\\EvaluationTables\\", AppStartupPath);
        public static string EvaluationResultsPath = string.Format("{0}Resources\\EvaluationResults\\", AppStartupPath);
        #region cloudant
        /// <summary>
        /// Created once with the Consts type and shared by all callers.
        /// </summary>
        public static CloudantHelper CloudantHelper = new CloudantHelper("eval", "cloudant-account", "cloudant-password");
        #endregion
    }
}
