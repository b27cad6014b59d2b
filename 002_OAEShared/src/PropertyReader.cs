/*
 * Turns an EmailProperty into text taken from a MailWrapper. It returns plain fields, zero-padded
 * parts of the mail date or the current date, pieces of the subject or file name, or one parent
 * folder name. An optional regex GroupCollection supplies the numbers: group 2 is a position or
 * folder index, group 3 a count. Every result has invalid path characters replaced by '-' and is
 * trimmed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace OAEShared
{
    public class PropertyReader
    {
        /// <summary>
        /// Gibt den gewünschten Wert der angegebenen Eigenschaft zurück
        /// </summary>
        public string GetPropertyValue(MailWrapper mailWrapper, EmailProperty property, System.Text.RegularExpressions.GroupCollection args = null)
        {
            // Properties without a case below keep this empty string.
            string propertyValue = "";

            switch (property)
            {
                case EmailProperty.SenderName:
                    propertyValue = mailWrapper.SenderName;
                    break;

                case EmailProperty.SenderAddress:
                    propertyValue = mailWrapper.SenderAddress;
                    break;

                case EmailProperty.SenderDomain:
                    propertyValue = mailWrapper.SenderDomain;
                    break;

                case EmailProperty.RecipientName:
                    propertyValue = mailWrapper.RecipientName;
                    break;

                case EmailProperty.RecipientAddress:
                    propertyValue = mailWrapper.RecipientAddress;
                    break;

                case EmailProperty.RecipientDomain:
                    propertyValue = mailWrapper.RecipientDomain;
                    break;

                case EmailProperty.Subject:
                    propertyValue = mailWrapper.Subject;
                    break;

                case EmailProperty.SubjectPartL:
                    // Without args, GetPartL and GetPartR return the whole text.
                    propertyValue = GetPartL(mailWrapper.Subject, args);
                    break;

                case EmailProperty.SubjectPartR:
                    propertyValue = GetPartR(mailWrapper.Subject, args);
                    break;

                case EmailProperty.EmailYear4:
                    propertyValue = mailWrapper.EmailDate.Year.ToString();
                    break;

                case EmailProperty.EmailYear2:
                    // Drops the first two digits, so a four-digit year keeps only its last two.
                    propertyValue = mailWrapper.EmailDate.Year.ToString().Substring(2);
                    break;

                case EmailProperty.EmailMonth:
                    // "D2" pads to two digits, so month 3 becomes "03".
                    propertyValue = mailWrapper.EmailDate.Month.ToString("D2");
                    break;

                case EmailProperty.EmailDay:
                    propertyValue = mailWrapper.EmailDate.Day.ToString("D2");
                    break;

                case EmailProperty.EmailHour:
                    propertyValue = mailWrapper.EmailDate.Hour.ToString("D2");
                    break;

                case EmailProperty.EmailMinute:
                    propertyValue = mailWrapper.EmailDate.Minute.ToString("D2");
                    break;

                case EmailProperty.EmailSecond:
                    propertyValue = mailWrapper.EmailDate.Second.ToString("D2");
                    break;

                case EmailProperty.TodaysYear4:
                    propertyValue = mailWrapper.TodaysDate.Year.ToString();
                    break;

                case EmailProperty.TodaysYear2:
                    propertyValue = mailWrapper.TodaysDate.Year.ToString().Substring(2);
                    break;

                case EmailProperty.TodaysMonth:
                    propertyValue = mailWrapper.TodaysDate.Month.ToString("D2");
                    break;

                case EmailProperty.TodaysDay:
                    propertyValue = mailWrapper.TodaysDate.Day.ToString("D2");
                    break;

                case EmailProperty.TodaysHour:
                    propertyValue = mailWrapper.TodaysDate.Hour.ToString("D2");
                    break;

                case EmailProperty.TodaysMinute:
                    propertyValue = mailWrapper.TodaysDate.Minute.ToString("D2");
                    break;

                case EmailProperty.TodaysSecond:
                    propertyValue = mailWrapper.TodaysDate.Second.ToString("D2");
                    break;

                case EmailProperty.FileName:
                    propertyValue = mailWrapper.FileName;
                    break;

                case EmailProperty.FileNamePartL:
                    propertyValue = GetPartL(mailWrapper.FileName, args);
                    break;

                case EmailProperty.FileNamePartR:
                    propertyValue = GetPartR(mailWrapper.FileName, args);
                    break;

                case EmailProperty.MessageHeader:
                    propertyValue = mailWrapper.MessageHeader;
                    break;

                case EmailProperty.ParentFolderName:
                    // Uses group 2 as a 1-based index into the mail's folder names.
                    propertyValue = GetParentFolderName(mailWrapper.EmailFolderNames, args);
                    break;
            }

            // Replacing these characters lets the value be used inside a file path.
            foreach (char d in Path.GetInvalidPathChars())
                propertyValue = propertyValue.Replace(d, '-');

            return propertyValue.Trim();
        }

        /// <summary>
        /// Reads group 2 as the position and group 3 as the count; a group that is not numeric
        /// leaves its value at 0.
        /// </summary>
        private (int pos, int cnt) GetPositionAndCount(System.Text.RegularExpressions.GroupCollection args)
        {
            int position = 0;
            int count = 0;
            if (args == null)
                return (position, count);

            if (args[2] != null)
                int.TryParse(args[2].ToString(), out position);

            if (args[3] != null)
                int.TryParse(args[3].ToString(), out count);



            return (position, count);
        }

        /// <summary>
        /// Takes text from the left, with a 0-based position. Examples on "ABCDEFGH": position 2
        /// and count 3 give "CDE". Position 0 and count 3 give "ABC". Position 5 and count 0 give
        /// "FGH", the rest of the text. Position 0 and count 0 give "".
        /// </summary>
        private string GetPartL(string propertyValue, System.Text.RegularExpressions.GroupCollection args)
        {
            int position = 0;
            int count = 0;

            var posAndCnt = GetPositionAndCount(args);

            if (args == null)
                return propertyValue;

            if (posAndCnt.pos != 0 && posAndCnt.cnt != 0)
            {
                position = posAndCnt.pos;
                count = posAndCnt.cnt;
            }
            else if (posAndCnt.pos == 0)
            {
                position = 0;
                count = posAndCnt.cnt;
            }
            else
            {
                position = posAndCnt.pos;
                // A position past the end leaves nothing.
                count = Math.Max(propertyValue.Length - position, 0);
            }

            // Position and count are clamped to the string, so values that are too large shorten
            // the result instead of throwing.
            if (position < 0)
                position = 0;

            // Clamping keeps Substring from throwing when position or count is too large: position
            // 6 and count 5 on "ABCDEFGH" give "GH".
            if (position > propertyValue.Length)
                position = propertyValue.Length;

            if (position + count > propertyValue.Length)
                count = propertyValue.Length - position;

            return propertyValue.Substring(position, count);
        }

        /// <summary>
        /// Takes text counted from the right end. Examples on "ABCDEFGH": position 5 and count 2
        /// start 5 characters from the end and give "DE". Position 0 and count 3 give the last 3,
        /// "FGH". Position 3 and count 0 give the last 3, "FGH".
        /// </summary>
        private string GetPartR(string propertyValue, System.Text.RegularExpressions.GroupCollection args)
        {
            int position = 0;
            int count = 0;

            var posAndCnt = GetPositionAndCount(args);

            if (args == null)
                return propertyValue;

            if (posAndCnt.pos != 0 && posAndCnt.cnt != 0)
            {
                position = propertyValue.Length - posAndCnt.pos;
                count = posAndCnt.cnt;
            }
            else if (posAndCnt.pos == 0)
            {
                position = propertyValue.Length - posAndCnt.cnt;
                count = posAndCnt.cnt;
            }
            else
            {
                position = propertyValue.Length - posAndCnt.pos;
                count = posAndCnt.pos;
            }

            // A right-hand position longer than the text starts at 0: position 10 and count 2 give
            // "AB".
            if (position < 0)
                position = 0;

            if (position > propertyValue.Length)
                position = propertyValue.Length;

            if (position + count > propertyValue.Length)
                count = propertyValue.Length - position;

            return propertyValue.Substring(position, count);
        }

        /// <summary>
        /// The index is 1-based. Index 1 returns the first entry of folderNames; 0, a missing index
        /// or one past the end returns "".
        /// </summary>
        private string GetParentFolderName(List<string> folderNames, System.Text.RegularExpressions.GroupCollection args)
        {
            int position = 0;

            if (args.Count >= 3 && args[2] != null)
                int.TryParse(args[2].ToString(), out position);

            position--; // 1 => 0, 2 => 1, ...
            if (position < 0 || position > folderNames.Count - 1)
                return "";

            return folderNames[position];
        }



        /// <summary>
        /// PathSeparatorLocal and PathSeparatorNetwork have no case in GetPropertyValue, so both
        /// return an empty string there.
        /// </summary>
        public enum EmailProperty
        {
            SenderName,
            SenderAddress,
            SenderDomain,
            Subject,
            SubjectPartL,
            SubjectPartR,
            EmailYear4,
            EmailYear2,
            EmailMonth,
            EmailDay,
            EmailHour,
            EmailMinute,
            EmailSecond,
            TodaysYear4,
            TodaysYear2,
            TodaysMonth,
            TodaysDay,
            TodaysHour,
            TodaysMinute,
            TodaysSecond,
            FileName,
            PathSeparatorLocal,
            PathSeparatorNetwork,
            FileNamePartL,
            FileNamePartR,
            RecipientName,
            RecipientAddress,
            RecipientDomain,
            MessageHeader,
            ParentFolderName
        }
    }
}
