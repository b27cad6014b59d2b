/*
 * A hidden Windows Forms window that polls Outlook on a timer and saves the attachments of new
 * e-mails as the active profiles direct, through either the Outlook object model or Redemption.
 * tmrMain_Tick runs the link editor or RunProcessor. RunProcessor optionally triggers
 * send/receive, replaces postponed attachments, then calls ProcessNewEmails, which walks folders,
 * e-mails and attachments down to ProcessAttachment and FileWriter.Save. Results are logged in
 * _processedItems and _processedIDs, whose IDs make later runs skip e-mails already handled per
 * folder. _activeProfiles and _profilePaths are rebuilt at the start of each run and must be
 * filled before GetValidProfiles runs. tmrMutex watches for shutdown signals and a run that takes
 * too long, and ends the application.
 */
using Ionic.Zip;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using OAEPostProcessor.Classes;
using OAEShared;
using OAEShared.LinkFiles;
using Redemption;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using Exception = System.Exception;
using Timer = System.Windows.Forms.Timer;

namespace OAEProcessor
{
	/// <summary>
	/// The form has zero opacity, no taskbar entry and hides itself again whenever it is shown, so
	/// its only job is to host the two timers and their message loop.
	/// </summary>
	public class frmMain : Form
	{
		/// <summary>
		/// Per-profile status store, loaded once in the constructor; ProcessAttachment updates it
		/// for every profile that saved a file.
		/// </summary>
		private ProfileStatusses _profileStatusses;
		/// <summary>
		/// Log of processed attachments, loaded at startup and saved after each added entry; its
		/// oldest received date also sets _lastCheckDate.
		/// </summary>
		private ProcessedItems _processedItems;
		/// <summary>
		/// E-mail IDs per folder that count as handled; the ContainsId checks skip these. Each run
		/// saves it only when the count has changed.
		/// </summary>
		private ProcessedIDs _processedIDs;
		/// <summary>
		/// Items that ProcessAttachment logged for the e-mail being processed. It is cleared at the
		/// start of each e-mail, so that a new entry ID returned by ExecutionManager can be written
		/// back to exactly these items.
		/// </summary>
		private readonly List<ProcessedItem> _mailRelatedProcessedItems = new List<ProcessedItem>();
		/// <summary>
		/// Profile ID to the folder paths that profile covers. It is cleared in ProcessNewEmails
		/// and refilled for every active profile before any folder is processed; GetValidProfiles
		/// and the per-e-mail checks index it and need every active profile to have an entry.
		/// </summary>
		private Dictionary<Guid, List<string>> _profilePaths = new Dictionary<Guid, List<string>>();
		/// <summary>
		/// Profiles marked Active, reloaded at the start of each processing run.
		/// </summary>
		private List<Profile> _activeProfiles = new List<Profile>();

		/// <summary>
		/// A single Redemption session, attached to Outlook's MAPIOBJECT for the length of a run
		/// and detached afterwards; GetEmailIsEncrypted returns false while it is detached.
		/// </summary>
		private RDOSession _session = RedemptionLoader.new_RDOSession();
		/// <summary>
		/// Set by the shutdown watcher or tmrMutex; the processing loops check it and stop, and
		/// tmrMain_Tick then ends the application.
		/// </summary>
		private bool _terminate;
		/// <summary>
		/// True while the link editor or processor runs; tmrMutex exits right away only when this
		/// is false and otherwise leaves the exit to tmrMain_Tick.
		/// </summary>
		private bool _processing;
		/// <summary>
		/// Reset at the start of each run; once set, the folder and e-mail loops stop after the
		/// current e-mail.
		/// </summary>
		private bool _processingLimitReached;
		/// <summary>
		/// MinValue makes the first run perform the postponed replacement; after that it runs once
		/// the last one is more than two hours old.
		/// </summary>
		private DateTime _lastSubsequentReplacementPerformed = DateTime.MinValue;
		/// <summary>
		/// Lower bound for received times. The constructor sets it and nothing else in this class
		/// changes it, so a mail older than the oldest logged item is not picked up.
		/// </summary>
		private DateTime _lastCheckDate = DateTime.Now;
		/// <summary>
		/// Earliest time the next automatic send/receive may run; MinValue lets the first call
		/// through.
		/// </summary>
		private DateTime _lastSendReceiveDate = DateTime.MinValue;
		/// <summary>
		/// Start of the latest processor run, used by the watchdog in tmrMutex_Tick. MaxValue makes
		/// the elapsed time negative until the first run, so the watchdog cannot fire before that.
		/// </summary>
		private DateTime _processorStarted = DateTime.MaxValue;

		public frmMain()
		{
			InitializeComponent();

			// Saves the thread culture before anything else runs, so that other code can go back
			// to it later.
			IPCInfo.OriginalCultureInfo = Thread.CurrentThread.CurrentCulture;

			_profileStatusses = ProfileStatusses.Load();
			// Drops stored statuses for profiles that no longer exist.
			_profileStatusses.RemoveNonExistingProfiles();

			// A shutdown only sets the flag; the running pass stops at its next check and
			// tmrMain_Tick exits.
			ShutdownWatcher.Instance.OnShuttingDown += (s, e) =>
			{
				_terminate = true;
			};

			// After resume from sleep the main timer is enabled again, in case it was stopped
			// while a tick was busy.
			SystemEvents.PowerModeChanged += (s, e) =>
			{
				if (e.Mode == PowerModes.Resume)
				{
					tmrMain.Enabled = true;
				}
			};

			_processedItems = ProcessedItems.Load(true, ProcessedItem.ItemProcessType.Regular);
			if (_processedItems.Items.Any())
			{
				// Takes the oldest logged received date, so e-mails after the oldest logged
				// attachment are considered again and their IDs decide whether they are skipped.
				// With no items, the safety item's date is used; with neither, the time of
				// construction.
				_lastCheckDate = _processedItems.Items.Min(i => i.ReceivedDate);
			}
			else if (_processedItems.SafetyItem != null)
			{
				_lastCheckDate = _processedItems.SafetyItem.ReceivedDate;
			}

			_processedIDs = ProcessedIDs.Load();
			var idsCount = _processedIDs.Items.Count;
			// Copies the IDs of regular logged items into the ID store and saves only if that
			// added any, so a missing or stale ID file is rebuilt from the item log.
			_processedIDs.ImportFrom(_processedItems.Items.Where(i => i.ProcessType == ProcessedItem.ItemProcessType.Regular));
			if (_processedIDs.Items.Count != idsCount)
			{
				_processedIDs.Save();
			}
		}

		/// <summary>
		/// Runs on the UI thread. The timer stays off while work runs, so ticks never overlap, and
		/// it is turned on again in the finally block.
		/// </summary>
		private void tmrMain_Tick(object sender, EventArgs e)
		{
			tmrMain.Enabled = false;
			// A second interval is set so that an exit request reached during the work is acted on
			// quickly, until the finally block sets the regular interval.
			tmrMain.Interval = 1000;

			if (_terminate)
			{
				Application.Exit();
			}

			try
			{
				// The shared process marker picks the work: during post-processing nothing is
				// done, LinkEditor runs the link editor, and any other value, None included, runs
				// the mail processor.
				switch (IPCInfo.CurrentProcess)
				{
					case IPCInfo.Processes.PostProcessor:
						break;

					case IPCInfo.Processes.LinkEditor:
						RunLinkEditor();
						break;

					default:
						RunProcessor();
						break;
				}
			}
			catch (Exception x)
			{
				ErrorLog.Instance.Add(new ErrorLogItem(x));
			}
			finally
			{
				if (_terminate)
				{
					Application.Exit();
				}

				// The interval is read after each pass, so a changed check interval takes effect
				// from the next tick. For example, 30 seconds gives 30000 ms.
				tmrMain.Interval = Options.Instance.CheckInterval * 1000;
				tmrMain.Enabled = true;
			}
		}

		/// <summary>
		/// Runs the link editor once and then marks post-processing as finished, so the shared
		/// marker falls back to None and the next tick runs the processor.
		/// </summary>
		private void RunLinkEditor()
		{
			IPCInfo.CurrentProcess = IPCInfo.Processes.LinkEditor;
			_processing = true;

			Options.Instance.Reload();

			LinkEditor le;

			try
			{
				// The Redemption or the Outlook object model variant is picked from the options,
				// which are reloaded first so that the newest setting applies.
				if (Options.Instance.UseRedemption)
				{
					le = new LinkEditorRDO();
				}
				else
				{
					le = new LinkEditorO();
				}

				le.Process();
			}
			finally
			{
				// Also after an error, so the next tick runs the processor again.
				_processing = false;
				IPCInfo.PostProcessingFinished = true;
				IPCInfo.CurrentProcess = IPCInfo.Processes.None;
			}
		}

		/// <summary>
		/// One processor pass. The order matters: Outlook is started and synced if needed,
		/// postponed replacements run at most every two hours, then new e-mails are processed, and
		/// finally the next run time is published for other processes.
		/// </summary>
		private void RunProcessor()
		{
			IPCInfo.CurrentProcess = IPCInfo.Processes.Processor;
			_processing = true;

			// Read by the watchdog in tmrMutex_Tick: with a check interval of 60, a pass still
			// running 360 seconds after this point ends the application.
			_processorStarted = DateTime.Now;

			Options.Instance.Reload();

			// In auto mode, when no Outlook instance is running, COM objects are collected first
			// and then GetOutlookApplication starts an instance to send and receive.
			if (Options.Instance.UseAutoModus)
			{
				if (!GetIsOutlookOpen())
				{
					OutlookHelper.Collect();

					AutoSendReceive();
				}
			}

			if ((DateTime.Now - _lastSubsequentReplacementPerformed).TotalHours > 2)
			{
				PerformSubsequentReplacement();
				_lastSubsequentReplacementPerformed = DateTime.Now;
			}

			ProcessNewEmails();

			_processing = false;
			IPCInfo.CurrentProcess = IPCInfo.Processes.None;

			// Only an estimate for other processes; the real next tick comes a check interval
			// after tmrMain_Tick's finally block.
			IPCInfo.ProcessorsNextRun = DateTime.Now.AddSeconds(Options.Instance.CheckInterval);
		}

		/// <summary>
		/// Sets up the run state that the folder methods rely on, then hands over to one of the two
		/// back ends.
		/// </summary>
		private void ProcessNewEmails()
		{
			_profilePaths.Clear();
			_activeProfiles = Profiles.Load().List.Where(p => p.Active).ToList();

			// The limit applies per run, so it is cleared here before any folder is visited.
			_processingLimitReached = false;

			// The ID store is written only if this run added IDs, which avoids a save on every
			// idle pass.
			var idsCount = _processedIDs.Items.Count;

			if (Options.Instance.UseRedemption)
			{
				ProcessEmailsRDO();
			}
			else
			{
				ProcessEmails();
			}

			if (_processedIDs.Items.Count != idsCount)
			{
				_processedIDs.Save();
			}

			OutlookHelper.Collect();
		}

		/// <summary>
		/// Outlook object model back end. The Redemption session is attached too, so that encrypted
		/// messages can be detected and handed to the Redemption path.
		/// </summary>
		private void ProcessEmails()
		{
			try
			{
				var outlookApplication = GetOutlookApplication();
				if (outlookApplication == null)
				{
					return;
				}

				var outlookNameSpace = outlookApplication.GetNamespace("MAPI");

				try
				{
					// If attaching fails the session stays detached; GetEmailIsEncrypted then
					// returns false, and every e-mail goes through the object model path.
					_session.MAPIOBJECT = outlookApplication.Session.MAPIOBJECT;
				}
				catch (Exception x)
				{
					_session.MAPIOBJECT = null;
					ErrorLog.Instance.Add(new ErrorLogItem(x));
				}

				// Each profile's folder list is built on its own, so that GetValidProfiles can
				// tell later which profiles cover a given folder.
				foreach (var profile in _activeProfiles)
				{
					if (!_profilePaths.ContainsKey(profile.Id))
					{
						_profilePaths.Add(profile.Id, null);
					}

					_profilePaths[profile.Id] = SubFolderHelper.GetFolderPathsO(outlookNameSpace, new List<Profile>() { profile });
					OutlookHelper.Collect();
				}

				// The combined list for all active profiles decides which folders are visited,
				// once each.
				foreach (string folderPath in SubFolderHelper.GetFolderPathsO(outlookNameSpace, _activeProfiles))
				{
					ProcessFolder(outlookApplication, outlookNameSpace, folderPath);

					OutlookHelper.Collect();

					// Recent RPC errors stop the run early instead of flooding Outlook with more
					// calls; the next tick tries again.
					if (_terminate || _processingLimitReached || ErrorLog.GetHasRecentRPCErrors())
					{
						break;
					}
				}

				_session.MAPIOBJECT = null;
				outlookNameSpace = null;
				outlookApplication = null;
			}
			catch (Exception x)
			{
				ErrorLog.Instance.Add(new ErrorLogItem(x));
			}
		}

		/// <summary>
		/// Processes one folder. Only profiles that cover it count, and the e-mails are narrowed by
		/// message class and time before being walked from oldest to newest.
		/// </summary>
		private void ProcessFolder(Microsoft.Office.Interop.Outlook.Application outlookApplication, Microsoft.Office.Interop.Outlook.NameSpace outlookNameSpace, string folderPath)
		{
			try
			{
				var folder = OutlookHelper.GetFolderFromPath(outlookNameSpace, folderPath);
				if (folder != null)
				{
					// The folder's own FolderPath is matched case-insensitively against the
					// profile paths; a folder that no profile covers is left at once.
					var validProfiles = GetValidProfiles(folder.FolderPath);
					if (!validProfiles.Any())
					{
						return;
					}

					var emails = folder.Items;
					if (emails != null)
					{
						// The first filter keeps items whose value for that property is exactly
						// 'IPM' or starts with 'IPM.Note' or 'IPM.Mail'.
						emails = emails.Restrict("@SQL=\"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" = 'IPM' or \"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" Like 'IPM.Note%' or \"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" Like 'IPM.Mail%'");

						try
						{
							// A failed time filter is only logged; the unfiltered set is kept and
							// ProcessEmail still drops older mails itself.
							emails = emails.Restrict(" [ReceivedTime] >= '" + GetLastCheckDate() + "' ");
						}
						catch (Exception x)
						{
							ErrorLog.Instance.Add(new ErrorLogItem(x));
						}

						try
						{
							// Sorted newest first, so the loop below, running from Count down to
							// 1, visits the oldest mail first. With three items, index 3 is the
							// oldest.
							emails.Sort("[ReceivedTime]", true);
						}
						catch (Exception x)
						{
							ErrorLog.Instance.Add(new ErrorLogItem(x));
						}

						// Items are 1-based. Going from the oldest up means that with the per-run
						// limit the oldest pending e-mail is the one handled.
						for (int index = emails.Count; index >= 1; index--)
						{
							if (_terminate || _processingLimitReached || ErrorLog.GetHasRecentRPCErrors())
							{
								break;
							}

							try
							{
								ProcessEmail(outlookApplication, emails, index, folder.FolderPath, validProfiles);

								// Every 30th index collects with a pause, the other indexes with a
								// plain collect, so COM references are released after each e-mail.
								if (index % 30 == 0)
								{
									OutlookHelper.CollectWithPause();
								}
								else
								{
									OutlookHelper.Collect();
								}
							}
							catch (Exception x)
							{
								ErrorLog.Instance.Add(new ErrorLogItem(x));
							}
						}
					}
				}
			}
			catch (Exception x)
			{
				ErrorLog.Instance.Add(new ErrorLogItem(x));
			}
		}

		/// <summary>
		/// Handles one object model item. Encrypted mails go to the Redemption path by entry ID,
		/// and the rest go through the profiles and attachments, then the run's actions and the ID
		/// bookkeeping.
		/// </summary>
		private void ProcessEmail(Microsoft.Office.Interop.Outlook.Application outlookApplication, Microsoft.Office.Interop.Outlook.Items emails, int index, string folderPath, List<Profile> validProfiles)
		{
			MailItem eMail = null;

			try
			{
				// Items of another type give null through the as-cast, and access errors are
				// swallowed; both cases are skipped below.
				eMail = emails[index] as MailItem;
			}
			catch
			{
			}

			// Skipped when older than _lastCheckDate or already recorded for this folder. The
			// Restrict filter works at whole minutes only, so this exact check is still needed.
			if (eMail == null || MailWrapper.GetReceivedTime(eMail, true) < _lastCheckDate || _processedIDs.ContainsId(eMail.EntryID, folderPath))
			{
				return;
			}

			if (GetEmailIsEncrypted(eMail.EntryID))
			{
				ProcessEmailRDO(eMail.EntryID, folderPath, validProfiles);
			}
			else
			{
				// At the moment no dependency to the current profile is encoded.
				var emailAttachmentSetsO = new EmailAttachmentSetsO(eMail, folderPath, outlookApplication);
				var commonFolderPaths = emailAttachmentSetsO.GetCommonFolderPath(validProfiles);

				List<Profile> processedProfiles = new List<Profile>();
				List<object> savedAttachments = new List<object>();
				bool attachmentSaved = false;
				bool errorOccured = false;
				HashSet<string> foldersWithValidProfiles = new HashSet<string>();
				Dictionary<string, string> extractedAttachmentPaths = new Dictionary<string, string>();

				// Cleared per e-mail so that a new entry ID is written only to this e-mail's
				// logged items.
				_mailRelatedProcessedItems.Clear();

				try
				{
					var ns = outlookApplication.GetNamespace("MAPI");

					foreach (var profile in validProfiles)
					{
						if (_terminate)
						{
							break;
						}

						// A profile only applies to mails received at or after its creation time.
						if (profile.CreationTime <= eMail.ReceivedTime)
						{
							if (_profilePaths[profile.Id].Any(f => f.Equals(folderPath, StringComparison.CurrentCultureIgnoreCase)))
							{
								foldersWithValidProfiles.Add(folderPath);

								// The common folder path is used only by profiles that save all
								// attachments; the others get an empty string.
								var commonFolderPath = profile.StorageManager.SaveAllAttachments ? commonFolderPaths[profile.Id] : "";

								foreach (var emailAttachmentSet in emailAttachmentSetsO.Items)
								{
									foreach (Microsoft.Office.Interop.Outlook.Attachment outlookAttachment in emailAttachmentSet.Attachments)
									{
										// This item gets static: One version per attachment, with a changing string for zip entries:
										var processedItem = new ProcessedItem()
										{
											SenderAddress = (emailAttachmentSet.Email.Sender != null && emailAttachmentSet.Email.Sender.Address != null) ? emailAttachmentSet.Email.Sender.Address : "",
											Id = eMail.EntryID,
											ReceivedDate = MailWrapper.GetReceivedTime(eMail, false),
											EmailFolderPath = folderPath,
											ProfileName = profile.Name,
											ProfileId = profile.Id,
											OriginalAttachmentName = outlookAttachment.FileName,
											Profile = profile,
											EMail = emailAttachmentSet.Email,
											Attachment = outlookAttachment,
											CommonFolderPath = commonFolderPath
										};

										// For an archive that the profile accepts, the archive
										// itself may be saved, and then each valid entry is saved
										// as its own item.
										if (profile.ZipManager.GetIsValidArchive(outlookAttachment))
										{
											var zipArchiveName = "";
											if (profile.ZipManager.StoreZipArchive)
											{
												if (ProcessAttachment(processedProfiles, savedAttachments, processedItem))
												{
													attachmentSaved = true;

													// The first saved path per attachment file name
													// wins, and only for attachments that are not
													// embedded and for profiles whose replacement
													// applies to this receive time. ExecutionManager
													// gets these paths later.
													if (profile.ExecutionManager.GetReplaceExtractedAttachments(emailAttachmentSet.Email.ReceivedTime) && emailAttachmentSet.EmbeddingType == EmailAttachmentSetO.EmbeddingTypes.NotEmbedded && !extractedAttachmentPaths.ContainsKey(outlookAttachment.FileName))
													{
														extractedAttachmentPaths.Add(outlookAttachment.FileName, processedItem.AttachmentPath);
													}
												}

												// errorOccured adds up over the whole e-mail, so any
												// earlier error leaves zipArchiveName empty here,
												// and the dynamic-name branch below derives it from
												// FileWriter.GetAttachmentPath.
												errorOccured |= processedItem.ProcessStatus == ProcessedItem.ItemProcessStatus.Error;
												if (!errorOccured)
												{
													zipArchiveName = Path.GetFileNameWithoutExtension(processedItem.AttachmentPath);
												}
											}

											// CloseArchive runs in the finally block, so the
											// archive is closed even when an entry fails.
											if (profile.ZipManager.OpenArchive(outlookAttachment))
											{
												try
												{
													if (profile.ZipManager.ZIPArchiveNameToUse == ZipManager.ZIPArchiveNames.DynamicName)
													{
														// A copy is taken so the archive item already logged
														// above is not changed. The mail and attachment are
														// set again, because ProcessAttachment calls
														// CleanUpComObjects on each item it logs.
														processedItem = processedItem.ShallowCopy();
														processedItem.EMail = emailAttachmentSet.Email;
														processedItem.Attachment = outlookAttachment;
														if (string.IsNullOrEmpty(zipArchiveName))
														{
															zipArchiveName = Path.GetFileNameWithoutExtension(FileWriter.GetAttachmentPath(processedItem));
														}
													}

													// We need to hold this string in a variable since we change properties of ProcessedItem in the loop.
													// Without the hold, the property links in different object instances which are in the list
													// have been changed to each other, which confuses our algorithm (we are dealing with 2 dimensions: Attachments and zip entries.)
													string zipArchiveNameToUse;

													if (profile.ZipManager.ZIPArchiveNameToUse == ZipManager.ZIPArchiveNames.DynamicName && !string.IsNullOrEmpty(zipArchiveName))
													{
														zipArchiveNameToUse = zipArchiveName;
													}
													else
													{
														zipArchiveNameToUse = Path.GetFileNameWithoutExtension(outlookAttachment.FileName);
													}

													// Each entry gets a fresh copy, so every logged item
													// keeps its own entry and name. An entry a.pdf in
													// docs.zip is logged as docs.zip\a.pdf.
													foreach (ZipEntry zipEntry in profile.ZipManager.GetValidEntries().Where(z => !z.IsDirectory))
													{
														processedItem = processedItem.ShallowCopy();
														processedItem.EMail = emailAttachmentSet.Email;
														processedItem.Attachment = outlookAttachment;
														processedItem.OriginalAttachmentName = Path.Combine(outlookAttachment.FileName, zipEntry.FileName);
														processedItem.ZipEntry = zipEntry;
														processedItem.ZipArchiveName = zipArchiveNameToUse;

														attachmentSaved |= ProcessAttachment(processedProfiles, savedAttachments, processedItem);

														errorOccured |= processedItem.ProcessStatus == ProcessedItem.ItemProcessStatus.Error;
													}
												}
												finally
												{
													profile.ZipManager.CloseArchive();
												}
											}
										}
										else
										{
											if (ProcessAttachment(processedProfiles, savedAttachments, processedItem))
											{
												attachmentSaved = true;

												if (profile.ExecutionManager.GetReplaceExtractedAttachments(emailAttachmentSet.Email.ReceivedTime) && emailAttachmentSet.EmbeddingType == EmailAttachmentSetO.EmbeddingTypes.NotEmbedded && !extractedAttachmentPaths.ContainsKey(outlookAttachment.FileName))
												{
													extractedAttachmentPaths.Add(outlookAttachment.FileName, processedItem.AttachmentPath);
												}
											}

											errorOccured |= processedItem.ProcessStatus == ProcessedItem.ItemProcessStatus.Error;
										}
									}
								}
							}
						}
					}

					/// Some profiles might have been set inactive and have no common folder paths.
					/// We make sure that every attachment gets saved at some folder path.
					foreach (var emailAttachmentSet in emailAttachmentSetsO.Items)
					{
						// Attachments that no profile saved or tried to save get a log entry with
						// an empty profile: NoMatch if some profile covered this folder, otherwise
						// None.
						for (int i = 0; i < emailAttachmentSet.Attachments.Count; i++)
						{
							if (!savedAttachments.Contains(emailAttachmentSet.Attachments[i]))
							{
								// This item gets static: One version per attachment, with a changing string for zip entries:
								var processedItem = new ProcessedItem()
								{
									SenderAddress = (emailAttachmentSet.Email.Sender != null && emailAttachmentSet.Email.Sender.Address != null) ? emailAttachmentSet.Email.Sender.Address : "",
									Id = eMail.EntryID,
									ReceivedDate = MailWrapper.GetReceivedTime(eMail, false),
									EmailFolderPath = folderPath,
									ProfileName = "",
									ProfileId = Guid.Empty,
									OriginalAttachmentName = emailAttachmentSet.Attachments[i].FileName,
									ProcessStatus = foldersWithValidProfiles.Any(f => f.Equals(folderPath, StringComparison.CurrentCultureIgnoreCase)) ? ProcessedItem.ItemProcessStatus.NoMatch : ProcessedItem.ItemProcessStatus.None
								};

								// These entries are saved and their IDs recorded at once, just
								// like the ones ProcessAttachment logs.
								processedItem.CleanUpComObjects();
								processedItem.Tries++;
								_processedItems.Add(processedItem);
								_processedItems.Save(ProcessedItem.ItemProcessType.Regular);

								_processedIDs.AddId(processedItem);
							}
						}
					}

					// Profile actions run only when something was saved and no item on this e-mail
					// failed.
					if (attachmentSaved && !errorOccured)
					{
						string newEmailId = null;

						_processedIDs.AddId(eMail.EntryID, folderPath);

						// Only profiles that saved a file take part, and the collected paths allow
						// extracted attachments to be replaced in the mail.
						ExecutionManager.ProcessProfiles(eMail, processedProfiles, extractedAttachmentPaths, out newEmailId);

						// A non-empty new ID means the mail was changed and got another entry ID;
						// the logged items are moved to it and saved again.
						if (!string.IsNullOrEmpty(newEmailId))
						{
							// The new E-mail-ID replaces the old one in all processed items. Without it: Tracking of renamed attachments!
							_mailRelatedProcessedItems.ForEach(p => p.Id = newEmailId);

							_processedItems.Save(ProcessedItem.ItemProcessType.Regular);
						}

						processedProfiles.ForEach(p => p.ExecutionManager.ExecutePlaySound());
					}

					// With the option set, the first e-mail that saved anything ends the run: both
					// loops check this flag.
					if (attachmentSaved && Options.Instance.LimitNumberOfProcessingsPerRun)
					{
						_processingLimitReached = true;
					}

					// The ID is recorded on every path that reaches here, failures included, so
					// this mail is skipped in this folder on later runs.
					_processedIDs.AddId(eMail.EntryID, folderPath);
				}
				catch (Exception x)
				{
					ErrorLog.Instance.Add(new ErrorLogItem(x));
				}
			}
		}

		/// <summary>
		/// Redemption back end: the same steps as ProcessEmails, but folders and mails come from
		/// the Redemption session. The session is detached in the finally block even after an
		/// error.
		/// </summary>
		private void ProcessEmailsRDO()
		{
			Microsoft.Office.Interop.Outlook.Application outlookApplication = null;

			try
			{
				Profiles storedProfiles = Profiles.Load();
				outlookApplication = GetOutlookApplication();
				if (outlookApplication == null)
				{
					return;
				}

				// Not wrapped as in ProcessEmails: if attaching fails, the outer catch logs the
				// error and this run stops.
				_session.MAPIOBJECT = outlookApplication.Session.MAPIOBJECT;

				foreach (var profile in _activeProfiles)
				{
					if (!_profilePaths.ContainsKey(profile.Id))
					{
						_profilePaths.Add(profile.Id, null);
					}

					_profilePaths[profile.Id] = SubFolderHelper.GetFolderPathsRDO(_session, new List<Profile>() { profile });
					OutlookHelper.Collect();
				}

				// Folders are visited once each, from the combined paths of all active profiles,
				// with the same stop conditions as the object model loop.
				foreach (string folderPath in SubFolderHelper.GetFolderPathsRDO(_session, _activeProfiles))
				{
					ProcessFolderRDO(folderPath);

					OutlookHelper.Collect();

					if (_terminate || _processingLimitReached || ErrorLog.GetHasRecentRPCErrors())
					{
						break;
					}
				}
			}
			catch (Exception x)
			{
				ErrorLog.Instance.Add(new ErrorLogItem(x));
			}
            finally
            {
				_session.MAPIOBJECT = null;
				outlookApplication = null;
			}
		}

		private void ProcessFolderRDO(string folderPath)
		{
			try
			{
				var folder = _session.GetFolderFromPath(folderPath);
				if (folder != null)
				{
					var validProfiles = GetValidProfiles(folderPath);
					if (!validProfiles.Any())
					{
						return;
					}

					var emails = folder.Items;
					if (emails != null)
					{
						emails = emails.Restrict("\"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" = 'IPM' or \"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" Like 'IPM.Note%' or \"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" Like 'IPM.Mail%'");

						try
						{
							emails = emails.Restrict(" [ReceivedTime] >= '" + GetLastCheckDate() + "' ");
						}
						catch (Exception x)
						{
							ErrorLog.Instance.Add(new ErrorLogItem(x));
						}

						try
						{
							emails.Sort("ReceivedTime", true);
						}
						catch (Exception x)
						{
							ErrorLog.Instance.Add(new ErrorLogItem(x));
						}

						// As in ProcessFolder, newest-first sorting plus a descending index
						// processes the oldest mail first.
						for (int index = emails.Count; index >= 1; index--)
						{
							if (_terminate || _processingLimitReached || ErrorLog.GetHasRecentRPCErrors())
							{
								break;
							}

							try
							{
								ProcessEmailRDO(emails, index, folderPath, validProfiles);

								if (index % 30 == 0)
								{
									OutlookHelper.CollectWithPause();
								}
								else
								{
									OutlookHelper.Collect();
								}
							}
							catch (Exception x)
							{
								ErrorLog.Instance.Add(new ErrorLogItem(x));
							}
						}
					}
				}
			}
			catch (Exception x)
			{
				ErrorLog.Instance.Add(new ErrorLogItem(x, folderPath));
			}
		}

		/// <summary>
		/// Fetches the item at a 1-based index and applies the same age and already-processed
		/// checks before the shared Redemption handler.
		/// </summary>
		private void ProcessEmailRDO(RDOItems emails, int index, string folderPath, List<Profile> validProfiles)
		{
			RDOMail eMail = null;

			try
			{
				eMail = emails[index];
			}
			catch (Exception x)
			{
				ErrorLog.Instance.Add(new ErrorLogItem(x));
			}

			if (eMail == null || MailWrapper.GetReceivedTime(eMail, true) < _lastCheckDate || _processedIDs.ContainsId(eMail.EntryID, folderPath))
			{
				return;
			}

			ProcessEmailRDO(eMail, folderPath, validProfiles);
		}

		/// <summary>
		/// Entry point for encrypted mails found by the object model back end; the message is
		/// opened again through the attached Redemption session by its entry ID.
		/// </summary>
		private void ProcessEmailRDO(string entryId, string folderPath, List<Profile> validProfiles)
		{
			RDOMail eMail = null;

			try
			{
				eMail = _session.GetMessageFromID(entryId);
			}
			catch (Exception x)
			{
				ErrorLog.Instance.Add(new ErrorLogItem(x));
			}

			if (eMail == null || MailWrapper.GetReceivedTime(eMail, true) < _lastCheckDate || _processedIDs.ContainsId(eMail.EntryID, folderPath))
			{
				return;
			}

			ProcessEmailRDO(eMail, folderPath, validProfiles);
		}

		/// <summary>
		/// Redemption counterpart of the non-encrypted part of ProcessEmail: the same profile,
		/// archive, fallback, action and ID steps, on RDO mail and attachment objects.
		/// </summary>
		private void ProcessEmailRDO(RDOMail email, string folderPath, List<Profile> validProfiles)
		{
			var emailAttachmentSetsRDO = new EmailAttachmentSetsRDO(email, folderPath);
			var commonFolderPaths = emailAttachmentSetsRDO.GetCommonFolderPath(validProfiles);

			List<Profile> processedProfiles = new List<Profile>();
			List<object> savedAttachments = new List<object>();
			bool attachmentSaved = false;
			bool errorOccured = false;
			HashSet<string> foldersWithValidProfiles = new HashSet<string>();
			Dictionary<string, string> extractedAttachmentPaths = new Dictionary<string, string>();

			// Cleared so that an ID change only touches items of this e-mail.
			_mailRelatedProcessedItems.Clear();

			try
			{
				foreach (var profile in validProfiles)
				{
					if (_terminate)
					{
						break;
					}

					// Same creation-time and folder coverage check as in the object model variant.
					if (profile.CreationTime <= email.ReceivedTime)
					{
						if (_profilePaths[profile.Id].Any(f => f.Equals(folderPath, StringComparison.CurrentCultureIgnoreCase)))
						{
							foldersWithValidProfiles.Add(folderPath);

							// Only profiles that save all attachments get their common folder
							// path.
							var commonFolderPath = profile.StorageManager.SaveAllAttachments ? commonFolderPaths[profile.Id] : "";

							foreach (var emailAttachmentSet in emailAttachmentSetsRDO.Items)
							{
								foreach (RDOAttachment rdoAttachment in emailAttachmentSet.Attachments)
								{
									// This item gets static: One version per attachment, with a changing string for zip entries:
									var processedItem = new ProcessedItem()
									{
										SenderAddress = (emailAttachmentSet.Email.Sender != null && emailAttachmentSet.Email.Sender.Address != null) ? emailAttachmentSet.Email.Sender.Address : "",
										Id = email.EntryID,
										ReceivedDate = MailWrapper.GetReceivedTime(email, false),
										EmailFolderPath = folderPath,
										ProfileName = profile.Name,
										ProfileId = profile.Id,
										OriginalAttachmentName = rdoAttachment.FileName,
										Profile = profile,
										EMailRDO = emailAttachmentSet.Email,
										AttachmentRDO = rdoAttachment,
										CommonFolderPath = commonFolderPath
									};

									if (profile.ZipManager.GetIsValidArchive(rdoAttachment))
									{
										var zipArchiveName = "";
										if (profile.ZipManager.StoreZipArchive)
										{
											if (ProcessAttachment(processedProfiles, savedAttachments, processedItem))
											{
												attachmentSaved = true;

												if (profile.ExecutionManager.GetReplaceExtractedAttachments(emailAttachmentSet.Email.ReceivedTime) && emailAttachmentSet.EmbeddingType == EmailAttachmentSetRDO.EmbeddingTypes.NotEmbedded && !extractedAttachmentPaths.ContainsKey(rdoAttachment.FileName))
												{
													extractedAttachmentPaths.Add(rdoAttachment.FileName, processedItem.AttachmentPath);
												}
											}

											errorOccured |= processedItem.ProcessStatus == ProcessedItem.ItemProcessStatus.Error;
											if (!errorOccured)
											{
												zipArchiveName = Path.GetFileNameWithoutExtension(processedItem.AttachmentPath);
											}
										}

										if (profile.ZipManager.OpenArchive(rdoAttachment))
										{
											try
											{
												if (profile.ZipManager.ZIPArchiveNameToUse == ZipManager.ZIPArchiveNames.DynamicName)
												{
													processedItem = processedItem.ShallowCopy();
													processedItem.EMailRDO = emailAttachmentSet.Email;
													processedItem.AttachmentRDO = rdoAttachment;
													if (string.IsNullOrEmpty(zipArchiveName))
													{
														zipArchiveName = Path.GetFileNameWithoutExtension(FileWriter.GetAttachmentPath(processedItem));
													}
												}

												// We need to hold this string in a variable since we change properties of ProcessedItem in the loop.
												// Without the hold, the property links in different object instances which are in the list
												// have been changed to each other, which confuses our algorithm (we are dealing with 2 dimensions: Attachments and zip entries.)
												string zipArchiveNameToUse;

												if (profile.ZipManager.ZIPArchiveNameToUse == ZipManager.ZIPArchiveNames.DynamicName && !string.IsNullOrEmpty(zipArchiveName))
												{
													zipArchiveNameToUse = zipArchiveName;
												}
												else
												{
													zipArchiveNameToUse = Path.GetFileNameWithoutExtension(rdoAttachment.FileName);
												}

												foreach (ZipEntry zipEntry in profile.ZipManager.GetValidEntries().Where(z => !z.IsDirectory))
												{
													processedItem = processedItem.ShallowCopy();
													processedItem.EMailRDO = emailAttachmentSet.Email;
													processedItem.AttachmentRDO = rdoAttachment;
													processedItem.OriginalAttachmentName = Path.Combine(rdoAttachment.FileName, zipEntry.FileName);
													processedItem.ZipEntry = zipEntry;
													processedItem.ZipArchiveName = zipArchiveNameToUse;

													attachmentSaved |= ProcessAttachment(processedProfiles, savedAttachments, processedItem);

													errorOccured |= processedItem.ProcessStatus == ProcessedItem.ItemProcessStatus.Error;
												}
											}
											finally
											{
												profile.ZipManager.CloseArchive();
											}
										}
									}
									else
									{
										if (ProcessAttachment(processedProfiles, savedAttachments, processedItem))
										{
											attachmentSaved = true;

											if (profile.ExecutionManager.GetReplaceExtractedAttachments(emailAttachmentSet.Email.ReceivedTime) && emailAttachmentSet.EmbeddingType == EmailAttachmentSetRDO.EmbeddingTypes.NotEmbedded && !extractedAttachmentPaths.ContainsKey(rdoAttachment.FileName))
											{
												extractedAttachmentPaths.Add(rdoAttachment.FileName, processedItem.AttachmentPath);
											}
										}

										errorOccured |= processedItem.ProcessStatus == ProcessedItem.ItemProcessStatus.Error;
									}
								}
							}
						}
					}
				}

				/// Some profiles might have been set inactive and have no common folder paths.
				/// We make sure that every attachment gets saved at some folder path.
				foreach (var emailAttachmentSet in emailAttachmentSetsRDO.Items)
				{
					for (int i = 0; i < emailAttachmentSet.Attachments.Count; i++)
					{
						// Unlisted attachments are logged with an empty profile, so that every
						// attachment of the mail has an entry.
						if (!savedAttachments.Contains(emailAttachmentSet.Attachments[i]))
						{
							// This item gets static: One version per attachment, with a changing string for zip entries:
							var processedItem = new ProcessedItem()
							{
								SenderAddress = (emailAttachmentSet.Email.Sender != null && emailAttachmentSet.Email.Sender.Address != null) ? emailAttachmentSet.Email.Sender.Address : "",
								Id = email.EntryID,
								ReceivedDate = MailWrapper.GetReceivedTime(email, false),
								EmailFolderPath = folderPath,
								ProfileName = "",
								ProfileId = Guid.Empty,
								OriginalAttachmentName = emailAttachmentSet.Attachments[i].FileName,
								ProcessStatus = foldersWithValidProfiles.Any(f => f.Equals(folderPath, StringComparison.CurrentCultureIgnoreCase)) ? ProcessedItem.ItemProcessStatus.NoMatch : ProcessedItem.ItemProcessStatus.None
							};

							processedItem.CleanUpComObjects();
							processedItem.Tries++;
							_processedItems.Add(processedItem);
							_processedItems.Save(ProcessedItem.ItemProcessType.Regular);

							_processedIDs.AddId(processedItem);
						}
					}
				}

				// As in ProcessEmail, actions and sounds run only when something was saved and
				// nothing failed.
				if (attachmentSaved && !errorOccured)
				{
					string newEmailId = null;

					_processedIDs.AddId(email.EntryID, folderPath);

					ExecutionManager.ProcessProfiles(email, processedProfiles, extractedAttachmentPaths, out newEmailId);

					if (!string.IsNullOrEmpty(newEmailId))
					{
						// The new E-mail-ID replaces the old one in all processed items. Without it: Tracking of renamed attachments!
						_mailRelatedProcessedItems.ForEach(p => p.Id = newEmailId);

						_processedItems.Save(ProcessedItem.ItemProcessType.Regular);
					}

					processedProfiles.ForEach(p => p.ExecutionManager.ExecutePlaySound());
				}

				// The per-run limit stops the remaining folders and e-mails after this one.
				if (attachmentSaved && Options.Instance.LimitNumberOfProcessingsPerRun)
				{
					_processingLimitReached = true;
				}

				// Recorded for this folder whether or not the save succeeded.
				_processedIDs.AddId(email.EntryID, folderPath);
			}
			catch (Exception x)
			{
				ErrorLog.Instance.Add(new ErrorLogItem(x));
			}
		}

		/// <summary>
		/// Returns whether FileWriter saved the item. With UseExtraThread the save runs on an STA
		/// thread and Join waits until the save has finished.
		/// </summary>
		private bool ProcessAttachment(List<Profile> executionList, List<object> savedAttachments, ProcessedItem processedItem)
		{
			// Holds the result of the save, either from the lambda on the worker thread or from
			// the direct call.
			bool result = false;

			if (Options.Instance.UseExtraThread)
			{
				// The worker thread is set to a single-threaded apartment before it starts, as COM
				// objects need.
				Thread extractionThread = new Thread(() =>
				{
					// For Redemption items a new session is created on the worker thread and given
					// the same MAPIOBJECT.
					if (processedItem.EMailRDO != null)
					{
						RDOSession session = RedemptionLoader.new_RDOSession();
						session.MAPIOBJECT = _session.MAPIOBJECT;
					}

					result = FileWriter.Save(processedItem);
				});
				extractionThread.SetApartmentState(ApartmentState.STA);
				extractionThread.Start();
				// Waits until the save is done, since the item is logged and cleaned up below.
				extractionThread.Join();
			}
			else
			{
				result = FileWriter.Save(processedItem);
			}

			// An item that no profile filter matched is neither logged here nor recorded in
			// savedAttachments, so the caller's fallback loop later logs that attachment with an
			// empty profile.
			if (processedItem.ProcessStatus != ProcessedItem.ItemProcessStatus.NoMatch)
			{
				// Here we have the problem which outlook object is correct to add:
				// Option 1) One Outlook attachment object per filer profile affirmation. This works with the email search method
				// Option 2) One saved attachment per processed profile per email. This works with the folder search method, because the attachment gets accessed in each profile.
				// The way, its programmed now, the object mixes up, list in the emailAttachmentSetsO structure and the new list: No separation between processed profiles and validated profiles.

				// I considered searching for the email again and matching attachment properties with IS but the results might differ because some attachments have identical properties.

				object outlookAttachment;
				if (processedItem.Attachment != null)
				{
					outlookAttachment = processedItem.Attachment;
				}
				else
				{
					outlookAttachment = processedItem.AttachmentRDO;
				}
				// Recorded even when the save failed, as long as the status is not NoMatch, so the
				// fallback loop does not log this attachment again. An archive with several
				// entries can be recorded more than once.
				savedAttachments.Add(outlookAttachment);

				// The COM references are cleaned before the item is kept in the logs, which is why
				// the zip code sets them again on each copy.
				processedItem.CleanUpComObjects();

				processedItem.Tries++;
				_mailRelatedProcessedItems.Add(processedItem);

				_processedItems.Add(processedItem);
				_processedItems.Save(ProcessedItem.ItemProcessType.Regular);

				_processedIDs.AddId(processedItem);

				// Each profile is added to the action list once, however many files it saved for
				// this e-mail.
				if (result)
				{
					if (!executionList.Contains(processedItem.Profile))
					{
						executionList.Add(processedItem.Profile);
					}

					_profileStatusses.AddOrUpdateRegularlyProcessed(processedItem.Profile.Id);
				}
			}

			return result;
		}

		#region Helper methods
		/// <summary>
		/// True only when a Redemption session is attached and the message opens as an encrypted
		/// message; a failed lookup leaves null and gives false.
		/// </summary>
		private bool GetEmailIsEncrypted(string entryId)
		{
			if (_session?.MAPIOBJECT == null)
			{
				return false;
			}

			RDOMail eMail = null;
			try
			{
				eMail = _session.GetMessageFromID(entryId);
			}
			catch (Exception x)
			{
				ErrorLog.Instance.Add(new ErrorLogItem(x));
			}

			return eMail is RDOEncryptedMessage;
		}

		/// <summary>
		/// Returns an Outlook instance, or null. With the own-instance option a new one is created;
		/// otherwise the running one is used, and in auto mode one is started if none runs. Each
		/// call sleeps three seconds before it returns.
		/// </summary>
		private Microsoft.Office.Interop.Outlook.Application GetOutlookApplication()
		{
			Microsoft.Office.Interop.Outlook.Application application = null;
			bool isRunning = false;
			try
			{
				if (Options.Instance.UseOwnOutlookInstance)
				{
					application = new Microsoft.Office.Interop.Outlook.Application();
				}
				else
				{
					Object runningInstance = Marshal.GetActiveObject("Outlook.Application");
					application = runningInstance as Microsoft.Office.Interop.Outlook.Application;

					isRunning = (application != null);
				}
			}
			catch (Exception x)
			{
				// Failures are logged, except for this one HResult, which the lookup gives without
				// logging.
				if (x.HResult != -2147221021)
				{
					ErrorLog.Instance.Add(new ErrorLogItem(x));
				}
			}

			try
			{
				// A new instance is started only in auto mode and only when no running instance
				// was found.
				if (application == null && !isRunning && Options.Instance.UseAutoModus)
				{
					application = new Microsoft.Office.Interop.Outlook.Application();
				}
			}
			catch (Exception x)
			{
				ErrorLog.Instance.Add(new ErrorLogItem(x));
			}

			// Every caller waits three seconds, so a run in auto mode with Outlook closed can
			// spend several such pauses.
			Thread.Sleep(3000);

			return application;
		}

		/// <summary>
		/// Checks only for a running instance and never starts one. It sleeps three seconds like
		/// GetOutlookApplication.
		/// </summary>
		private bool GetIsOutlookOpen()
		{
			bool result = false;
			try
			{
				Object runningInstance = Marshal.GetActiveObject("Outlook.Application");
				result = runningInstance is Microsoft.Office.Interop.Outlook.Application;
			}
			catch (Exception x)
			{
				if (x.HResult != -2147221021)
				{
					ErrorLog.Instance.Add(new ErrorLogItem(x));
				}
			}

			Thread.Sleep(3000);

			return result;
		}

		/// <summary>
		/// Triggers one send/receive at most once per configured interval.
		/// </summary>
		private void AutoSendReceive()
		{
			// _lastSendReceiveDate holds the next allowed time, not the last run time.
			if (_lastSendReceiveDate >= DateTime.Now)
			{
				return;
			}

			try
			{
				Microsoft.Office.Interop.Outlook.Application application = GetOutlookApplication();
				if (application == null)
				{
					return;
				}

				NameSpace outlookMapiNameSpace = application.GetNamespace("MAPI");
				outlookMapiNameSpace.SendAndReceive(false);

				// Five seconds are taken off, so that with a ten-minute interval a tick at 9 min
				// 55 s already qualifies and a tick arriving just early is not lost for a whole
				// cycle.
				_lastSendReceiveDate = DateTime.Now.AddMinutes(Options.Instance.AutoModusSendReceiveInterval).AddSeconds(-5);
			}
			catch (Exception x)
			{
				ErrorLog.Instance.Add(new ErrorLogItem(x));
			}
		}

		/// <summary>
		/// Formats _lastCheckDate for the Restrict filters, truncated to the minute: for 7:05:42
		/// Redemption gets HH:mm:00, i.e. 07:05:00, and the object model gets H:mm, i.e. 7:05.
		/// </summary>
		private string GetLastCheckDate()
		{
			if (Options.Instance.UseRedemption)
			{
				return _lastCheckDate.ToString("yyyy-MM-dd HH:mm:00");
			}
			else
			{
				return _lastCheckDate.ToString("yyyy-MM-dd H:mm");
			}
		}

		/// <summary>
		/// Profiles whose folder list contains the path, ignoring case. It needs _profilePaths to
		/// be filled for every active profile.
		/// </summary>
		private List<Profile> GetValidProfiles(string path)
		{
			List<Profile> result = new List<Profile>();

			foreach (var profile in _activeProfiles)
			{
				if (_profilePaths[profile.Id].Any(f => f.Equals(path, StringComparison.CurrentCultureIgnoreCase)))
				{
					result.Add(profile);
				}
			}

			return result;
		}

		/// <summary>
		/// Replaces attachments of earlier mails once their postponement has passed. It uses
		/// freshly loaded profiles and item log, not the processor's cached ones.
		/// </summary>
		private void PerformSubsequentReplacement()
		{
			Microsoft.Office.Interop.Outlook.Application outlookApplication = GetOutlookApplication();
			if (outlookApplication == null)
			{
				return;
			}

			Profiles profilesProvider = Profiles.Load();

			bool itemsSaved = false;
			ProcessedItems processedItemsProvider = ProcessedItems.Load(true, ProcessedItem.ItemProcessType.Regular);
			// Only successful items that belong to a profile and are not yet replaced are
			// candidates; ToList fixes the set before any item is changed.
			foreach (var processedItem in processedItemsProvider.Items.Where(p => !p.AttachmentReplaced && p.ProfileId != Guid.Empty && p.ProcessStatus == ProcessedItem.ItemProcessStatus.Success).ToList())
			{
				// The profile must be active, replace extracted attachments, and have a
				// postponement of at least one day that has passed. With 7 days, an item processed
				// on day D is handled at the first check after D plus 7.
				Profile profile = profilesProvider.List.FirstOrDefault(p => p.Id == processedItem.ProfileId &&
					p.Active &&
					p.ExecutionManager.ReplaceExtractedAttachments &&
					p.ExecutionManager.ReplacementPostponement > 0 &&
					DateTime.Now>processedItem.ProcessedDate.AddDays(p.ExecutionManager.ReplacementPostponement));

				if (profile != null)
				{
					ExecutionManager.ReplaceExtractedAttachmentsPostponed(outlookApplication, processedItem);

					// Only actually replaced items cause a save of the reloaded log.
					itemsSaved |= processedItem.AttachmentReplaced;

					OutlookHelper.Collect();
				}
			}

			if (itemsSaved)
			{
				processedItemsProvider.Save(ProcessedItem.ItemProcessType.Regular);
			}
		}

		#endregion

		#region Event handling
		/// <summary>
		/// Sets Visible back to false on every change, so the form never shows.
		/// </summary>
		private void frmMain_VisibleChanged(object sender, EventArgs e)
		{
			this.Visible = false;
		}

		/// <summary>
		/// Runs every 333 ms. It is a Windows Forms timer like tmrMain, so it does not run in the
		/// middle of tmrMain_Tick unless messages are pumped during that work.
		/// </summary>
		private void tmrMutex_Tick(object sender, EventArgs e)
		{
			tmrMutex.Enabled = false;

			try
			{
				// Getting the named mutex within a second is treated as the exit signal.
				using (NamedMutex mutex = new NamedMutex(false, @"Local\IxvidexSoftware.OutlookAttachmentExtractor.exe"))
				{
					// If no processing runs the application exits now; otherwise _terminate stops
					// the loops and tmrMain_Tick exits.
					if (mutex.WaitOne(1000, true))
					{
						_terminate = true;
						if (!_processing)
						{
							Application.Exit();
						}
					}
				}

				// The shared shutdown flag is handled the same way as the mutex signal.
				if (IPCInfo.ShutDownProcesses)
				{
					_terminate = true;
					if (!_processing)
					{
						Application.Exit();
					}
				}

				// Watchdog: ends the application when the last processor run started more than the
				// check interval plus 300 seconds ago.
				if ((DateTime.Now - _processorStarted).TotalSeconds > Options.Instance.CheckInterval + 300)
				{
					Application.Exit();
				}
			}
			catch
			{
			}

			// The timer is turned on again only while no termination has been requested; any error
			// in the checks is swallowed so that this line still runs.
			tmrMutex.Enabled = !_terminate;
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Timer tmrMain;

		/// <summary>
		/// Disposes the container, which holds both timers, when the form is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private Timer tmrMutex;

		/// <summary>
		/// Both timers start enabled: tmrMain first fires after one second, and tmrMutex every 333
		/// ms.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tmrMain = new System.Windows.Forms.Timer(this.components);
			this.tmrMutex = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// tmrMain
			// 
			this.tmrMain.Enabled = true;
			this.tmrMain.Interval = 1000;
			this.tmrMain.Tick += new System.EventHandler(this.tmrMain_Tick);
			// 
			// tmrMutex
			// 
			this.tmrMutex.Enabled = true;
			this.tmrMutex.Interval = 333;
			this.tmrMutex.Tick += new System.EventHandler(this.tmrMutex_Tick);
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(747, 256);
			this.Name = "frmMain";
			this.Opacity = 0D;
			this.ShowInTaskbar = false;
			this.Text = "OAEProcessor";
			this.VisibleChanged += new System.EventHandler(this.frmMain_VisibleChanged);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
