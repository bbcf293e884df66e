/*
 * List item that pairs a ReferrerMatchTypeEnum value with its display text. A list control shows
 * Display through ToString, while equality compares only the enum value.
 */
using System;

namespace SiteDumperCore.SiteMap.DisplayHelpers
{
	public class ReferrerMatchTypeListItem
	{
		public SiteDumperCore.PostDumpSteps.SiteMapGeneratorRuleTarget.ReferrerMatchTypeEnum ReferrerMatchType { get; set; }
		public string Display { get; set; }


		#region Object Methods

		public ReferrerMatchTypeListItem(SiteDumperCore.PostDumpSteps.SiteMapGeneratorRuleTarget.ReferrerMatchTypeEnum referrerMatchType, string display)
		{
			this.ReferrerMatchType = referrerMatchType;
			this.Display = display;
		} // ctor

		public override string ToString()
		{
			return Display;
		} // ToString

		#endregion

		#region Object Overrides

		/// <summary>
		/// Two items with the same ReferrerMatchType but different Display text count as equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			return (obj is ReferrerMatchTypeListItem) && Equals(obj as ReferrerMatchTypeListItem);
		} // Equals

		public bool Equals(ReferrerMatchTypeListItem obj)
		{
			return (ReferrerMatchType.Equals(obj.ReferrerMatchType));
		} // Equals
		#endregion

		/// <summary>
		/// Null references are checked first, so Equals is never called on a null left side. Two
		/// nulls are equal, and exactly one null is unequal.
		/// </summary>
		public static bool operator ==(ReferrerMatchTypeListItem a, ReferrerMatchTypeListItem b)
		{
			if (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null))
			{
				return true;
			}
			else if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
			{
				return false;
			}
			return a.Equals(b);
		} // operator ==

		public static bool operator !=(ReferrerMatchTypeListItem a, ReferrerMatchTypeListItem b)
		{
			return !(a == b);
		} // operator !=
	} // ReferrerMatchTypeListItem
}
