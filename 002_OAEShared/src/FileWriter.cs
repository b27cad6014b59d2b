/*
 * Saves one email attachment, or one entry of an attached zip archive, to disk under a profile's
 * filter and storage rules. Save checks the mail and attachment filters (and optionally a
 * receipt-date period). DoSave then builds the target path, applies the profile's file-exists
 * option and hands the write to SaveAttachment, which retries and then runs the profile's
 * post-save program. The outcome is kept in the item's ProcessStatus, which DoSave first sets to
 * Error and changes only on a definite result. GetAttachmentPath repeats the path steps without
 * writing the attachment. Every step uses the EMailRDO/AttachmentRDO pair when EMailRDO is set,
 * and otherwise EMail/Attachment.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace OAEShared
{
  public class FileWriter
  {
    /// <summary>
    /// Saves only when the mail passes the filter and either the attachment passes or a common
    /// folder is set, so common-folder mode also stores attachments the attachment filter rejects.
    /// Returns true only when DoSave left the status at Success.
    /// </summary>
    public static bool Save(ProcessedItem processedItem)
    {
      bool validSaveCondition = false;
      if (processedItem.EMailRDO != null)
      {
        validSaveCondition = processedItem.Profile.Filter.IsValidMail(processedItem.EMailRDO) &&
          (processedItem.Profile.Filter.IsValidAttachment(processedItem.AttachmentRDO) ||
          !string.IsNullOrEmpty(processedItem.CommonFolderPath));
      }
      else
      {
        validSaveCondition = processedItem.Profile.Filter.IsValidMail(processedItem.EMail) &&
          (processedItem.Profile.Filter.IsValidAttachment(processedItem.EMail, processedItem.Attachment) ||
          !string.IsNullOrEmpty(processedItem.CommonFolderPath));
      }

      if (validSaveCondition)
      {
        DoSave(processedItem);
      }
      else
      {
        processedItem.ProcessStatus = ProcessedItem.ItemProcessStatus.NoMatch;
      }
            
      // The status is read back rather than kept in a local, because DoSave reports through the
      // item: NoMatch, NotOverwritten and Error all give false.
      return processedItem.ProcessStatus == ProcessedItem.ItemProcessStatus.Success;
    }

    /// <summary>
    /// The &amp;&amp; short-circuits, so an item received outside the period is neither filtered
    /// nor saved and its ProcessStatus is not touched by this call.
    /// </summary>
    public static bool Save(ProcessedItem processedItem, PeriodInfo periodInfo)
    {
      bool isInPeriod;
      if (processedItem.EMailRDO != null)
      {
        isInPeriod = periodInfo.IsValidDate(processedItem.EMailRDO.ReceivedTime);
      }
      else
      {
        isInPeriod = periodInfo.IsValidDate(processedItem.EMail.ReceivedTime);
      }

      return (isInPeriod && Save(processedItem));
    }

    /// <summary>
    /// Works out the final path in three stages: a base path, then the link-name correction, then
    /// the exists policy. Each stage reads AttachmentPath as left by the one before.
    /// </summary>
    private static void DoSave(ProcessedItem processedItem)
    {
      // Starting at Error means any exception, or any branch that never reaches a success
      // assignment, reports Error.
      processedItem.ProcessStatus = ProcessedItem.ItemProcessStatus.Error;

      try
      {
        #region Save to common folder
        if (!string.IsNullOrEmpty(processedItem.CommonFolderPath))
        {
          // The zip helper's destination is checked against the common folder. A path that
          // resolves outside it throws an IOException, which the outer catch logs, leaving the
          // status at Error.
          if (processedItem.ZipEntry != null)
          {
            processedItem.AttachmentPath = EnsureInsideFolder(processedItem.Profile.ZipManager.GetDestinationPath(processedItem.ZipArchiveName, processedItem.ZipEntry.FileName, processedItem.CommonFolderPath), processedItem.CommonFolderPath);
          }
          else if (processedItem.EMailRDO != null)
          {
            // In common-folder mode an attachment that passes the filter still uses the storage
            // pattern, rooted at the common folder. Any other attachment is stored flat under its
            // bare file name; GetFileName drops any directory part of the name.
            if (processedItem.Profile.Filter.IsValidAttachment(processedItem.AttachmentRDO))
            {
              processedItem.AttachmentPath = processedItem.Profile.StorageManager.GetStoragePathCombined(processedItem.EMailRDO, processedItem.AttachmentRDO, processedItem.CommonFolderPath);
            }
            else
            {
              processedItem.AttachmentPath = Path.Combine(processedItem.CommonFolderPath, Path.GetFileName(processedItem.AttachmentRDO.FileName));
            }
          }
          else
          {
            if (processedItem.Profile.Filter.IsValidAttachment(processedItem.EMail, processedItem.Attachment))
            {
              processedItem.AttachmentPath = processedItem.Profile.StorageManager.GetStoragePathCombined(processedItem.EMail, processedItem.Attachment, processedItem.CommonFolderPath);
            }
            else
            {
              processedItem.AttachmentPath = Path.Combine(processedItem.CommonFolderPath, Path.GetFileName(processedItem.Attachment.FileName));
            }
          }
        }
        #endregion
        #region Save to path with placeholders
        else
        {
          // Without a common folder, the storage manager builds the whole path from the profile's
          // pattern.
          if (processedItem.EMailRDO != null)
          {
            processedItem.AttachmentPath = processedItem.Profile.StorageManager.GetStoragePathCombined(processedItem.EMailRDO, processedItem.AttachmentRDO);
          }
          else
          {
            processedItem.AttachmentPath = processedItem.Profile.StorageManager.GetStoragePathCombined(processedItem.EMail, processedItem.Attachment);
          }

          if (processedItem.ZipEntry != null)
          {
            // Entries of a zip are placed in the directory the archive itself would go to. For
            // example, if the pattern gives C:\Out\a.zip, each entry is resolved against C:\Out.
            string zipFolder = Path.GetDirectoryName(processedItem.AttachmentPath);
            processedItem.AttachmentPath = EnsureInsideFolder(processedItem.Profile.ZipManager.GetDestinationPath(processedItem.ZipArchiveName, processedItem.ZipEntry.FileName, zipFolder), zipFolder);
          }
        }
        #endregion

        #region Get name of linked object
        // A .attlnk attachment holds, as UTF-8 text, the path of a linked file. Here it is written
        // out only so that the extension of that linked path can be read.
        if (processedItem.OriginalAttachmentName.EndsWith(".attlnk"))
        {
          // GetTempFileName creates an empty file. It is removed at the end of this block, and a
          // failed delete is ignored.
          string tempFile = Path.GetTempFileName();
          if (processedItem.AttachmentRDO != null)
          {
            processedItem.AttachmentRDO.SaveAsFile(tempFile);
          }
          else
          {
            processedItem.Attachment.SaveAsFile(tempFile);
          }

          string extension = Path.GetExtension(File.ReadAllText(tempFile, Encoding.UTF8));
          // Removes the last seven characters, the length of ".attlnk". Example:
          // C:\Out\Report.attlnk whose content ends in .pdf becomes C:\Out\Report, and then
          // C:\Out\Report.pdf.
          processedItem.AttachmentPath = processedItem.AttachmentPath.Substring(0, processedItem.AttachmentPath.Length - ".attlnk".Length);
          // A file name pattern drops the linked file's extension, so it is put back.
          if (!processedItem.AttachmentPath.EndsWith(extension, StringComparison.OrdinalIgnoreCase)) processedItem.AttachmentPath += extension;

          try
          {
            File.Delete(tempFile);
          }
          catch { }
        }
        #endregion

        #region Check if file already exists
        if (File.Exists(processedItem.AttachmentPath))
        {
          switch (processedItem.Profile.StorageManager.ExistsOption)
          {
            case StorageManager.FileExistsOption.Overwrite:
              // When the profile asks for it, the old file's timestamps are captured before
              // deletion and passed to SaveAttachment, so the new file keeps them.
              DateTime? lastFileChangeDate = null;
              DateTime? lastAccessDate = null;

              try
              {
                if (processedItem.Profile.StorageManager.PreserveLastModifiedDate)
                {
                  lastFileChangeDate = File.GetLastWriteTime(processedItem.AttachmentPath);
                }
                if (processedItem.Profile.StorageManager.PreserveLastAccessedDate)
                {
                  lastAccessDate = File.GetLastAccessTime(processedItem.AttachmentPath);
                }

                // A linked item's existing file is never deleted; the check below then marks such
                // an item NotOverwritten.
                if (!processedItem.OriginalAttachmentName.EndsWith(".attlnk")) File.Delete(processedItem.AttachmentPath);
              }
              catch (FileNotFoundException) { }
              catch (Exception ex)
              {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
                if (!Options.Instance.SuppressErrorMessages) MessageBox.Show(string.Format(SharedGlobalStrings.FehlerBeimLöschenDerZuÜberschreibendenDatei + ": \"{0}\" - ", processedItem.AttachmentPath) + ex.Message);
              }

              if (processedItem.OriginalAttachmentName.EndsWith(".attlnk"))
              {
                processedItem.ProcessStatus = ProcessedItem.ItemProcessStatus.NotOverwritten;
              }
              else if (!File.Exists(processedItem.AttachmentPath))
              {
                if (SaveAttachment(processedItem, lastFileChangeDate, lastAccessDate))
                {
                  processedItem.ProcessStatus = ProcessedItem.ItemProcessStatus.Success;
                }
              }
              break;
            case StorageManager.FileExistsOption.AddNumbering:
              // The numbered name comes from the storage manager. The write is not checked again
              // for a clash before it happens.
              processedItem.AttachmentPath = StorageManager.GetFilenameWithNumber(processedItem.AttachmentPath);
              if (SaveAttachment(processedItem))
              {
                processedItem.ProcessStatus = ProcessedItem.ItemProcessStatus.Success;
              }
              break;
            case StorageManager.FileExistsOption.AddDateProcessed:
              // The date and time options share one helper, which is given the option itself to
              // choose the date or time form.
              processedItem.AttachmentPath = StorageManager.GetFilenameWithDateProcessed(processedItem.AttachmentPath, processedItem.Profile.StorageManager.ExistsOption, processedItem.ProcessedDate);
              if (SaveAttachment(processedItem))
              {
                processedItem.ProcessStatus = ProcessedItem.ItemProcessStatus.Success;
              }
              break;
            case StorageManager.FileExistsOption.AddTimeProcessed:
              processedItem.AttachmentPath = StorageManager.GetFilenameWithDateProcessed(processedItem.AttachmentPath, processedItem.Profile.StorageManager.ExistsOption, processedItem.ProcessedDate);
              if (SaveAttachment(processedItem))
              {
                processedItem.ProcessStatus = ProcessedItem.ItemProcessStatus.Success;
              }
              break;
            case StorageManager.FileExistsOption.Cancel:
              // Cancel leaves the existing file untouched and skips the write.
              processedItem.ProcessStatus = ProcessedItem.ItemProcessStatus.NotOverwritten;
              break;
          }
        }
        else if (SaveAttachment(processedItem))
        {
          processedItem.ProcessStatus = ProcessedItem.ItemProcessStatus.Success;
        }
        #endregion
      }
      catch (Exception ex)
      {
        // Errors here are only logged, with no message box, and the status stays at the Error set
        // on entry.
        ErrorLog.Instance.Add(new ErrorLogItem(ex));
      }
    }

    /// <summary>
    /// Builds the same base path and exists-option result as DoSave, without writing the
    /// attachment, and returns it. A linked item's attachment is still written to a temp file,
    /// which is then deleted. If a step throws, the error is logged and whatever path was built so
    /// far is returned.
    /// </summary>
    public static string GetAttachmentPath(ProcessedItem processedItem)
    {
      // Returned unchanged when the first step throws.
      string AttachmentPath = "";

      try
      {
        #region Get path of common folder
        if (!string.IsNullOrEmpty(processedItem.CommonFolderPath))
        {
          if (processedItem.ZipEntry != null)
          {
            AttachmentPath = EnsureInsideFolder(processedItem.Profile.ZipManager.GetDestinationPath(processedItem.ZipArchiveName, processedItem.ZipEntry.FileName, processedItem.CommonFolderPath), processedItem.CommonFolderPath);
          }
          else if (processedItem.EMailRDO != null)
          {
            if (processedItem.Profile.Filter.IsValidAttachment(processedItem.AttachmentRDO))
            {
              AttachmentPath = processedItem.Profile.StorageManager.GetStoragePathCombined(processedItem.EMailRDO, processedItem.AttachmentRDO, processedItem.CommonFolderPath);
            }
            else
            {
              AttachmentPath = Path.Combine(processedItem.CommonFolderPath, Path.GetFileName(processedItem.AttachmentRDO.FileName));
            }
          }
          else
          {
            if (processedItem.Profile.Filter.IsValidAttachment(processedItem.EMail, processedItem.Attachment))
            {
              AttachmentPath = processedItem.Profile.StorageManager.GetStoragePathCombined(processedItem.EMail, processedItem.Attachment, processedItem.CommonFolderPath);
            }
            else
            {
              AttachmentPath = Path.Combine(processedItem.CommonFolderPath, Path.GetFileName(processedItem.Attachment.FileName));
            }
          }
        }
        #endregion
        #region Get path with placeholders
        else
        {
          if (processedItem.EMailRDO != null)
          {
            AttachmentPath = processedItem.Profile.StorageManager.GetStoragePathCombined(processedItem.EMailRDO, processedItem.AttachmentRDO);
          }
          else
          {
            AttachmentPath = processedItem.Profile.StorageManager.GetStoragePathCombined(processedItem.EMail, processedItem.Attachment);
          }

          if (processedItem.ZipEntry != null)
          {
            string zipFolder = Path.GetDirectoryName(AttachmentPath);
            AttachmentPath = EnsureInsideFolder(processedItem.Profile.ZipManager.GetDestinationPath(processedItem.ZipArchiveName, processedItem.ZipEntry.FileName, zipFolder), zipFolder);
          }
        }
        #endregion

        #region Get name of linked object
        if (processedItem.OriginalAttachmentName.EndsWith(".attlnk"))
        {
          string tempFile = Path.GetTempFileName();
          if (processedItem.AttachmentRDO != null)
          {
            processedItem.AttachmentRDO.SaveAsFile(tempFile);
          }
          else
          {
            processedItem.Attachment.SaveAsFile(tempFile);
          }

          string extension = Path.GetExtension(File.ReadAllText(tempFile, Encoding.UTF8));
          // Cuts off the trailing ".attlnk" the same way DoSave does.
          AttachmentPath = AttachmentPath.Substring(0, AttachmentPath.Length - ".attlnk".Length);

          try
          {
            File.Delete(tempFile);
          }
          catch { }
        }
        #endregion

        #region Check if file already exists
        if (File.Exists(AttachmentPath))
        {
          // Overwrite, and any option with no case here, return the existing path as it is.
          switch (processedItem.Profile.StorageManager.ExistsOption)
          {
            case StorageManager.FileExistsOption.Overwrite:
              break;
            case StorageManager.FileExistsOption.AddNumbering:
              AttachmentPath = StorageManager.GetFilenameWithNumber(AttachmentPath);
              break;
            case StorageManager.FileExistsOption.AddDateProcessed:
              AttachmentPath = StorageManager.GetFilenameWithDateProcessed(AttachmentPath, processedItem.Profile.StorageManager.ExistsOption, processedItem.ProcessedDate);
              break;
            case StorageManager.FileExistsOption.AddTimeProcessed:
              AttachmentPath = StorageManager.GetFilenameWithDateProcessed(AttachmentPath, processedItem.Profile.StorageManager.ExistsOption, processedItem.ProcessedDate);
              break;
          }
        }
        #endregion
      }
      catch (Exception ex)
      {
        ErrorLog.Instance.Add(new ErrorLogItem(ex));
      }

      return AttachmentPath;
    }

    /// <summary>
    /// Creates the directory, writes the file and, once it exists, runs the profile's post-save
    /// program. The optional dates come only from the Overwrite branch in DoSave and are applied
    /// after the write.
    /// </summary>
    private static bool SaveAttachment(ProcessedItem processedItem, DateTime? lastModfiedDate = null, DateTime? lastAccessedDate = null)
    {
      bool hasSaved = false;
      // This default message is replaced by the text of the last non-COM exception, so the box
      // shows the most recent error.
      string ErrorMessage = string.Format(SharedGlobalStrings.FehlerBeimSpeichernDesAnhangs + ": \"{0}\" - ", processedItem.AttachmentPath);

      try
      {
        // A directory that cannot be created ends the call at once: the error is logged, no
        // message is shown, and the call returns false.
        System.IO.Directory.CreateDirectory(Path.GetDirectoryName(processedItem.AttachmentPath));
      }
      catch (Exception ex)
      {
        ErrorLog.Instance.Add(new ErrorLogItem(ex, processedItem.AttachmentPath));
        return false;
      }

      // Up to ten attempts. A COMException waits 100 ms before the next attempt, and any other
      // exception retries at once. The loop stops at the first attempt after which the file
      // exists.
      for (int retryCount = 1; retryCount <= 10; ++retryCount)
      {
        try
        {
          if (processedItem.ZipEntry != null)
          {
            // The entry is extracted fully into memory, then written with FileMode.Create, which
            // replaces any file already at the path.
            using (MemoryStream ms = new MemoryStream())
            {
              if (processedItem.ZipEntry.UsesEncryption)
              {
                // For encrypted entries, the password stored in the profile is decrypted first and
                // then used for extraction.
                processedItem.ZipEntry.ExtractWithPassword(ms, (Decryption.EncryptionHelper.Decrypt(processedItem.Profile.ZipManager.Password, "ENCRYPTION_KEY_PLACEHOLDER")));
              }
              else
              {
                processedItem.ZipEntry.Extract(ms);
              }

              using (FileStream fs = new FileStream(processedItem.AttachmentPath, FileMode.Create, FileAccess.Write))
              {
                ms.WriteTo(fs);
                fs.Flush(true);
                fs.Close();
              }
              ms.Close();
            }

            SetFileDate(processedItem, lastModfiedDate, lastAccessedDate);

            // Folder dates are set only for extraction into a subfolder, where the directory
            // belongs to the archive. Failures are ignored so that they cannot fail a saved file.
            if (Options.Instance.FileDateToUse == Options.FileDates.ReceiptDate && processedItem.Profile.ZipManager.ExtractFilesToSubFolder)
            {
              try
              {
                System.IO.Directory.SetCreationTime(Path.GetDirectoryName(processedItem.AttachmentPath), processedItem.ReceivedDate);
                System.IO.Directory.SetLastWriteTime(Path.GetDirectoryName(processedItem.AttachmentPath), processedItem.ReceivedDate);
                System.IO.Directory.SetLastAccessTime(Path.GetDirectoryName(processedItem.AttachmentPath), processedItem.ReceivedDate);
              }
              catch { }
            }
          }
          else
          {
            // The attachment is saved to a temp file first, so that a linked item's bytes can be
            // swapped in before the final write.
            string tempFile = Path.GetTempFileName();
            if (processedItem.AttachmentRDO != null)
            {
              processedItem.AttachmentRDO.SaveAsFile(tempFile);
            }
            else
            {
              processedItem.Attachment.SaveAsFile(tempFile);
            }

            if (processedItem.OriginalAttachmentName.EndsWith(".attlnk"))
            {
              // The temp file holds the linked path. Copying the linked file over it means the
              // linked file's bytes are saved, not the link text.
              string linkedObjectPath = File.ReadAllText(tempFile, Encoding.UTF8);
              File.Copy(linkedObjectPath, tempFile, true);
            }

            byte[] data = File.ReadAllBytes(tempFile);
            using (FileStream fs = new FileStream(processedItem.AttachmentPath, FileMode.Create))
            {
              fs.Write(data, 0, data.Length);
              fs.Flush(true);
              fs.Close();
            }

            SetFileDate(processedItem, lastModfiedDate, lastAccessedDate);

            try
            {
              File.Delete(tempFile);
            }
            catch { }
          }

          // The assignment inside the condition sets hasSaved only when the file exists. The
          // run-program result is stored on the item, and the loop ends.
          if (hasSaved = File.Exists(processedItem.AttachmentPath))
          {
            processedItem.ExecutionStatus = processedItem.Profile.ExecutionManager.ExecuteRunProgram(processedItem.AttachmentPath);
            break;
          }
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
          ErrorLog.Instance.Add(new ErrorLogItem(ex));
          System.Threading.Thread.Sleep(100);
        }
        catch (Exception ex)
        {
          ErrorLog.Instance.Add(new ErrorLogItem(ex));
          ErrorMessage = SharedGlobalStrings.FehlerBeimSpeichernDesAnhangs + ": \"" + processedItem.AttachmentPath + "\" - " + ex.Message;
        }
      }

      // Shown once, after all attempts, and not on each failed try.
      if (!hasSaved && !Options.Instance.SuppressErrorMessages) MessageBox.Show(ErrorMessage);

      return hasSaved;
    }

    /// <summary>
    /// Rejects a path whose full form does not lie under the folder. Example: folder C:\Out and
    /// path C:\Out\..\x.txt give C:\x.txt, which is outside, so an IOException is thrown. The added
    /// trailing separator keeps C:\Output\a from counting as inside C:\Out. An empty folder means
    /// the current directory.
    /// </summary>
    private static string EnsureInsideFolder(string path, string folder)
    {
      string basePath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
      if (!Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
      {
        throw new IOException("Path is outside the destination folder: " + path);
      }
      return path;
    }

    /// <summary>
    /// In receipt-date mode all three timestamps first take the received date. Preserved dates from
    /// an overwritten file then override the write and access times. Errors are logged and do not
    /// fail the save.
    /// </summary>
    private static void SetFileDate(ProcessedItem processedItem, DateTime? lastModfiedDate, DateTime? lastAccessedDate)
    {
      try
      {
        if (Options.Instance.FileDateToUse == Options.FileDates.ReceiptDate)
        {
          File.SetCreationTime(processedItem.AttachmentPath, processedItem.ReceivedDate);
          File.SetLastWriteTime(processedItem.AttachmentPath, processedItem.ReceivedDate);
          File.SetLastAccessTime(processedItem.AttachmentPath, processedItem.ReceivedDate);
        }

        if (lastModfiedDate.HasValue) // only set when an existing file is overwritten
        {
          File.SetLastWriteTime(processedItem.AttachmentPath, lastModfiedDate.Value);
        }
        if (lastAccessedDate.HasValue)
        {
          File.SetLastAccessTime(processedItem.AttachmentPath, lastAccessedDate.Value);
        }
      }
      catch (Exception ex)
      {
        ErrorLog.Instance.Add(new ErrorLogItem(ex));
      }
    }
  }
}
