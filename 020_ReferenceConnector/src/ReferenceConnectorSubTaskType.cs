/*
 * Numbers the sub-tasks a connector can run by declaration order, from CreateNewConnection at 0 to
 * ClearErrors at 18; because the enum is COM-visible, inserting or reordering members changes the
 * values that callers see.
 */
using System.Runtime.InteropServices;

namespace ReferenceConnector
{
    /// <summary>
    /// Describes the order of the sub type tasks
    /// </summary>
    [ComVisible(true)]
    public enum ReferenceConnectorSubTaskType
    {
        CreateNewConnection = 0,
        CreateConnectionContext,
        GetReferenceCount,
        GetReferenceNames,
        GetSingleTranslation,
        GetFuzzyTranslations,
        GetFuzzyTranslationAtIndex,
        UpdateTranslation,
        BuildTranslationList,
        WaitOnTask,
        IsPluginBusy,
        ResetTranslationList,
        GetTranslationCount,
        SetThreadPoolSize,
        GetFuzzyTranslationFromMap,
        //Error handling
        HasErrors,
        ErrorCount,
        GetError,
        ClearErrors
    }
}
