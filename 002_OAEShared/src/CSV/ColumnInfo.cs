using System.Collections.Generic;

namespace OAEShared
{
    /// <summary>
    /// One CSV column mapped to a profile property, with the column's values (one per profile).
    /// </summary>
    public class ColumnInfo
    {
        /// <summary>
        /// The import form lists these in declaration order and casts the list index back, and
        /// the exporter writes its columns in this order: append new members at the end.
        /// </summary>
        public enum ProfileProperties
        {
            GeneralName,
            GeneralComment,
            GeneralActive,
            PreviewFilename,
            PreviewSubject,
            FolderMonitoredFolders,
            FolderIncludingSubFolders,
            FilterSender,
            FilterAddress,
            FilterSubject,
            FilterFilename,
            FilterRecipientName,
            FilterRecipientAddress,
            FilterMessageHeader,
            FilterBody,
            FilterSenderNameDNC,
            FilterSenderAddressDNC,
            FilterSubjectDNC,
            FilterFilenameDNC,
            FilterRecipientNameDNC,
            FilterRecipientAddressDNC,
            FilterMessageHeaderDNC,
            FilterBodyDNC,
            StorageFixedPath,
            StorageSubfolders,
            StorageFilename,
            StorageExistsOption,
            StorageSaveAllAttachments,
            StoragePreserveLastModifiedDate,
            StoragePreserveLastAccessedDate,
            ExecutionReadStateOption,
            ExecutionRunProgram,
            ExecutionProgramFilename,
            ExecutionProgramParameter,
            ExecutionProgramHidden,
            ExecutionMoveEmail,
            ExecutionNewEmailFolder,
            ExecutionReplaceExtractedAttachments,
            ExecutionReplacementPostponement,
            ExecutionPlaySound,
            ExecutionSoundFilename,
            ZipUnpackZipArchives,
            ZipEncryptedPassword,
            ZipFilterForFilename,
            ZipFilterForFilenameDNC,
            ZipEvaluateLeadingAndTrailingSpaces,
            ZipStoreZipArchive,
            ZIPArchiveNameToUse,
            ForwardingActive,
            ForwardingRecipients,
            ForwardingFilterForFilename,
            ForwardingFilterForFilenameDNC,
            FilterFileSizeOperator,
            FilterFileSizeValue1,
            FilterFileSizeUnit1,
            FilterFileSizeValue2,
            FilterFileSizeUnit2
        }

        public ProfileProperties Property { get; set; }

        public List<string> Values { get; set; } = new List<string>();

        /// <summary>
        /// Caption of the column in the export's first row. The import form maps a caption row
        /// back by exact text, so every caption must be unique.
        /// </summary>
        public static string GetPropertyCaption(ProfileProperties prop)
        {
            switch (prop)
            {
                case ProfileProperties.GeneralActive:
                    return SharedGlobalStrings.Aktiv;
                case ProfileProperties.PreviewFilename:
                    return SharedGlobalStrings.Vorschaudateiname;
                default:
                    return prop.ToString();
            }
        }
    }
}
