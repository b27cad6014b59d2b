/*
 * Manages the list of all profiles, kept together in one JSON file in the application data folder.
 * Load reads the file and sorts the profiles by name; Save rewrites the whole list. AddCopy
 * duplicates a profile through a JSON round trip, numbers the copy's name after existing copies
 * and saves at once. ImportLastApplicationTime merges the obsolete per-profile time and the stored
 * status records into each profile's Status.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace OAEShared
{
    [Serializable]
    [System.Runtime.Remoting.Contexts.Synchronization]
    [Localizable(true)]
    public class Profiles
    {
        public const string cFileName = "Profile.json";

        /// <summary>
        /// Gibt eine Auflistung der Profile zurück
        /// </summary>
        public List<Profile> List { get; set; }


        /// <summary>
        /// Erzeugt ein neues Objekt vom Typ Profiles
        /// </summary>
        public Profiles()
        {
            List = new List<Profile>();
        }

        /// <summary>
        /// Fügt der Liste ein neues Profil hinzu
        /// </summary>
        public Profile Add()
        {
            Profile profile = new Profile();
            profile.CreationTime = DateTime.Now; ;
            List.Add(profile);
            return profile;
        }

        /// <summary>
        /// Deletes the specified profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        public void Delete(Profile profile)
        {
            // Removes by reference, so the exact instance from List must be passed.
            List.Remove(profile);
        }

        public static Profiles Load()
        {
            Profiles profilesToReturn;

            Serializer ser = new Serializer(AppData.GetAppDataPath(cFileName));
            if (ser.Load(out profilesToReturn))
                profilesToReturn.List.Sort((x, y) => x.Name.CompareTo(y.Name));

            return profilesToReturn ?? new Profiles();
        }

        public void Save()
        {
            Serializer ser = new Serializer(AppData.GetAppDataPath(cFileName));
            ser.Save(this);
        }

        public Profile AddCopy(Profile profileToCopy)
        {
            Profile newProfile = null;
            try
            {
                // The JSON round trip gives a copy whose managers are separate objects from the
                // original's.
                string content = Newtonsoft.Json.JsonConvert.SerializeObject(profileToCopy, Newtonsoft.Json.Formatting.Indented);
                newProfile = Newtonsoft.Json.JsonConvert.DeserializeObject<Profile>(content);

                // Strips an existing copy suffix, so copying a copy numbers it after the base name
                // rather than stacking suffixes.
                Regex regex = new Regex(" - " + SharedGlobalStrings.Kopie + @" \(\d+\)");
                newProfile.Name = regex.Replace(newProfile.Name, "");

                // Example: copying "Invoices - Kopie (2)" strips it to "Invoices". If the list
                // holds "Invoices - Kopie (1)" and "Invoices - Kopie (3)", the maximum is 3 and
                // the new name becomes "Invoices - Kopie (4)".
                regex = new Regex(Regex.Escape(newProfile.Name) + " - " + SharedGlobalStrings.Kopie + @" \((\d+)\)");
                int maxCopyNumber = 0;
                foreach (var profileInList in List)
                {
                    var match = regex.Match(profileInList.Name);
                    if (match.Success)
                    {
                        int copyNumberTemp = 0;
                        // The last group is the digits captured in the parentheses.
                        if (int.TryParse(match.Groups[match.Groups.Count - 1].Value, out copyNumberTemp))
                        {
                            maxCopyNumber = Math.Max(copyNumberTemp, maxCopyNumber);
                        }
                    }
                }

                newProfile.Name += string.Format(" - {0} ({1})", SharedGlobalStrings.Kopie, maxCopyNumber + 1);
                // The copy gets its own identity and creation time, and its run history and status
                // start fresh.
                newProfile.Id = Guid.NewGuid();
                newProfile.CreationTime = DateTime.Now;
                newProfile.LastApplicationTime = DateTime.MinValue;
                newProfile.Status = new ProfileStatus();
                List.Add(newProfile);

                Save();
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
                // newProfile is still returned: null if the failure came before deserialization,
                // otherwise the partly set up copy.
                MessageBox.Show(SharedGlobalStrings.FehlerBeimDuplizierenDesProfils + ": "+ ex.Message);
            }

            return newProfile;
        }

        public void ImportLastApplicationTime()
        {
            try
            {
                var statusses = ProfileStatusses.Load();
                // Status records of profiles that no longer exist are removed before merging.
                statusses.RemoveNonExistingProfiles();
                Dictionary<Guid, Profile> dictProfiles = new Dictionary<Guid, Profile>();

                foreach (var p in List)
                {
                    // If two profiles share an Id, only the first one is used for the status
                    // lookup.
                    if (!dictProfiles.ContainsKey(p.Id))
                        dictProfiles.Add(p.Id, p);
                }

                foreach (var p in List)
                {
                    // Moves a later time from the obsolete property into the profile's own status.
                    if (p.LastApplicationTime > p.Status.LastApplicationTime)
                        p.Status.LastApplicationTime = p.LastApplicationTime;
                }

                // Each stored record first takes over a later time from the obsolete property and
                // then replaces the matching profile's Status object.
                foreach (var s in statusses.Dict.Values)
                {
                    if (dictProfiles.ContainsKey(s.ProfileId))
                    {
                        var p = dictProfiles[s.ProfileId];
                        if (p.LastApplicationTime > s.LastApplicationTime)
                            s.LastApplicationTime = p.LastApplicationTime;

                        p.Status = s;
                    }

                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so profiles may keep their previous status.
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
            }

        }
    }
}
