using System;
using System.Collections.Generic;
using JalleRio.Retrieval.Data.Models;

namespace JalleRio.ImportExport.Data
{
    /// <summary>
    /// VStandard must derive from StandardKey, so every standard-keyed dictionary and prompt here
    /// works on StandardKey subclasses.
    /// </summary>
    public interface IImportUI<VStandard>
        where VStandard : StandardKey
    {
        void DisplayMessage(string message);
        void DisplayImportErrors(List<string> errors);
        void UpdateCount(int count, TimeSpan elapsed, bool completed);

        /// <summary>
        /// The returned bool is the caller's answer to whether to go on; isPreview tells the counts
        /// apart from a final summary.
        /// </summary>
        bool DisplayImportCount(Dictionary<VStandard, int> importCount, int total, bool isPreview);

        bool PromptCreateStandards(VStandard[] standards);

        /// <summary>
        /// Returns the chosen DuplicateAction for the record together with a bool flag.
        /// </summary>
        Tuple<DuplicateAction, bool> PromptHandleDuplicateAction(string recordKey);
    }
    public interface IDMSDefectImportUI : IImportUI<DMSPartProcKey>
    {
        /// <summary>
        /// Prompts user with dialog to confirm if missing defects should be created when they undergo Defect View import.
        /// </summary>
        /// <param name="missingDefects"></param>
        /// <returns></returns>
        bool PromptCreateDefects(IEnumerable<string> missingDefects);
    }

    /// <summary>
    /// Disposable, so a writer should be disposed after EndArchive, including when an import fails.
    /// </summary>
    public interface IDataRecordWriter<V> : IDisposable
        where V : DataRecord
    {
        /// <summary>
        /// Executed after preview dialog is confirmed, before records are imported.
        /// </summary>
        void BeginArchive(HSICfg cfg, List<string> traceLabels);

        /// <summary>
        /// Executed after records are processed for import.
        /// </summary>
        void EndArchive();

        /// <summary>
        /// Both overloads take the same record type, so batched and single adds can be mixed
        /// between BeginArchive and EndArchive.
        /// </summary>
        void AddRecords(IEnumerable<V> records);
        void AddRecord(V record);
    }
}
