using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace OAEShared
{
    /// <summary>
    /// When a profile last saved an attachment in a regular run, and when and for which period it
    /// was last caught up.
    /// </summary>
    [Serializable]
    public class ProfileStatus
    {
        /// <summary>
        /// The period recorded for a catch-up without a period limit.
        /// </summary>
        public static readonly DateTime cUnlimitedCaughtUpFrom = DateTime.MinValue;
        public static readonly DateTime cUnlimitedCaughtUpTo = DateTime.MaxValue;

        public Guid ProfileId { get; set; } = Guid.Empty;
        public DateTime LastApplicationTime { get; set; } = DateTime.MinValue;
        public DateTime LastCaughtUpTime { get; set; } = DateTime.MinValue;
        public DateTime LastCaughtUpFrom { get; set; } = cUnlimitedCaughtUpFrom;
        public DateTime LastCaughtUpTo { get; set; } = cUnlimitedCaughtUpTo;

        /// <summary>
        /// "-" when the profile never saved anything.
        /// </summary>
        public string GetLastApplicationTime(CultureInfo culture)
        {
            return LastApplicationTime == DateTime.MinValue ? "-" : LastApplicationTime.ToString("g", culture);
        }

        /// <summary>
        /// "-" when never caught up; a limited period follows the time, e.g. "05.03.2024 10:15
        /// (01.02.2024 - 29.02.2024)".
        /// </summary>
        public string GetLastCaughtUpTime(CultureInfo culture)
        {
            if (LastCaughtUpTime == DateTime.MinValue)
                return "-";

            string text = LastCaughtUpTime.ToString("g", culture);
            if (LastCaughtUpFrom != cUnlimitedCaughtUpFrom || LastCaughtUpTo != cUnlimitedCaughtUpTo)
                text += $" ({LastCaughtUpFrom.ToString("d", culture)} - {LastCaughtUpTo.ToString("d", culture)})";
            return text;
        }
    }

    /// <summary>
    /// The status of every profile, in a file of its own so that the processor and the
    /// post-processor can update it while the main window owns Profile.json.
    /// </summary>
    [Serializable]
    public class ProfileStatusses
    {
        private const string cFileName = "ProfileStatusses.json";

        public Dictionary<Guid, ProfileStatus> Dict { get; set; } = new Dictionary<Guid, ProfileStatus>();

        public static ProfileStatusses Load()
        {
            new Serializer(AppData.GetAppDataPath(cFileName)).Load(out ProfileStatusses statusses);
            return statusses ?? new ProfileStatusses();
        }

        private void Save()
        {
            new Serializer(AppData.GetAppDataPath(cFileName)).Save(this);
        }

        /// <summary>
        /// Drops the statuses of profiles no longer in Profile.json.
        /// </summary>
        public void RemoveNonExistingProfiles()
        {
            var profileIds = new HashSet<Guid>(Profiles.Load().List.Select(p => p.Id));
            var removedIds = Dict.Keys.Where(id => !profileIds.Contains(id)).ToList();
            removedIds.ForEach(id => Dict.Remove(id));
            if (removedIds.Any())
                Save();
        }

        public void AddOrUpdateRegularlyProcessed(Guid profileId)
        {
            Update(profileId, s => s.LastApplicationTime = DateTime.Now);
        }

        public void AddOrUpdateSubsequentlyProcessed(Guid profileId, DateTime from, DateTime to)
        {
            Update(profileId, s =>
            {
                s.LastCaughtUpTime = DateTime.Now;
                s.LastCaughtUpFrom = from;
                s.LastCaughtUpTo = to;
            });
        }

        /// <summary>
        /// Reads the file again before the change and saves at once, so that the processor's and
        /// the post-processor's updates do not overwrite each other.
        /// </summary>
        private void Update(Guid profileId, Action<ProfileStatus> change)
        {
            Dict = Load().Dict;
            if (!Dict.TryGetValue(profileId, out ProfileStatus status))
            {
                status = new ProfileStatus { ProfileId = profileId };
                Dict.Add(profileId, status);
            }

            change(status);
            Save();
        }
    }
}
