/*
 * Models a node in a hierarchical code tree whose Code is a dotted path of three-digit segments,
 * one per level, such as "001.004.002". The static helpers build, split and extend these paths,
 * and SysCodeManager uses them to give new, moved and renumbered nodes their codes. StandardCode
 * identifies a node within its parent, and TopStandardCode carries the root's standard code down
 * through the whole tree.
 */
using System;
using System.Linq;
using Volo.Abp;
using Volo.Abp.Collections;
using Volo.Abp.Domain.Entities.Auditing;

namespace IxvoLio.Abp.Platform.SysCodes
{
    public class SysCode : FullAuditedAggregateRoot<long>
    {
        public virtual string StandardCode { get; set; }

        public string TopStandardCode { get; set; }

        public virtual string Code { get; set; }

        public virtual string Name { get; set; }

        public virtual bool IsSystem { get; set; }

        public virtual int Flag { get; set; } = 1;

        public virtual long? ParentId { get; set; }

        public virtual int SortIndex { get; set; }

        public virtual string Remark { get; set; }

        /// <summary>
        /// Pads each number to at least three digits and joins them with dots, so CreateCode(1, 12)
        /// gives "001.012"; null or empty input gives null.
        /// </summary>
        public static string CreateCode(params int[] numbers)
        {
            if (numbers.IsNullOrEmpty())
            {
                return null;
            }
            return numbers.Select(number => number.ToString(new string('0', 3)))
                .JoinAsString(".");
        }

        /// <summary>
        /// Joins a parent path and a child segment; a root child keeps its segment alone, so
        /// AppendCode(null, "003") gives "003".
        /// </summary>
        public static string AppendCode(string parentCode, string childCode)
        {
            if (childCode.IsNullOrEmpty())
            {
                throw new ArgumentNullException(nameof(childCode), "childCode can not be null or empty.");
            }

            if (parentCode.IsNullOrEmpty())
            {
                return childCode;
            }

            return parentCode + "." + childCode;
        }

        /// <summary>
        /// Strips the parent prefix and its dot, so GetRelativeCode("001.002.005", "001") gives
        /// "002.005".
        /// </summary>
        public static string GetRelativeCode(string code, string parentCode)
        {
            if (code.IsNullOrEmpty())
            {
                throw new ArgumentNullException(nameof(code), "code can not be null or empty.");
            }

            if (parentCode.IsNullOrEmpty())
            {
                return code;
            }

            // Equal lengths mean code is the parent itself, which has no relative part.
            if (code.Length == parentCode.Length)
            {
                return null;
            }

            return code.Substring(parentCode.Length + 1);
        }

        /// <summary>
        /// Increments only the last segment and keeps the prefix: "001.004" splits into "001" and
        /// "004", 4 + 1 = 5, and the result is "001.005".
        /// </summary>
        public static string CalculateNextCode(string code)
        {
            if (code.IsNullOrEmpty())
            {
                throw new ArgumentNullException(nameof(code), "code can not be null or empty.");
            }

            var parentCode = GetParentCode(code);

            var lastUnitCode = GetLastUnitCode(code);

            // Convert.ToInt32 parses the zero-padded segment, so "009" becomes 9.
            var nextUnitCode = Convert.ToInt32(lastUnitCode) + 1;

            return AppendCode(parentCode, CreateCode(nextUnitCode));
        }

        public static string GetLastUnitCode(string code)
        {
            if (code.IsNullOrEmpty())
            {
                throw new ArgumentNullException(nameof(code), "code can not be null or empty.");
            }

            var splitCodes = code.Split('.');
            return splitCodes[^1];
        }

        public static string GetParentCode(string code)
        {
            if (code.IsNullOrEmpty())
            {
                throw new ArgumentNullException(nameof(code), "code can not be null or empty.");
            }

            var splitCodes = code.Split('.');
            // A single segment is a root-level code and has no parent path.
            if (splitCodes.Length == 1)
            {
                return null;
            }

            return splitCodes.Take(splitCodes.Length - 1).JoinAsString(".");
        }
    }
}
