/*
 * Holds one scheduled report rule and decides whether it is due. The constructor normalizes the
 * language and culture tags and then checks that the destination has addresses.
 * GetLatestTriggerUpToNow asks the rule's Frequency for the newest trigger at or before a given
 * time. It returns that trigger only when it falls after LastProcessed, so each trigger is
 * reported once.
 */
using System;
using pdtTek;
using Microsoft.VisualBasic;

namespace RSBL
{
	public class AutoRule
	{
		public int ScheduleId
		{
			get;
			private set;
		}

		public int CustomReportId
		{
			get;
			private set;
		}

		public Frequency Frequency
		{
			get;
			private set;
		}

		public bool IsActive
		{
			get;
			private set;
		}

		public ReportDestination Destination
		{
			get;
			private set;
		}

		public bool UseCustomSchedule
		{
			get;
			private set;
		}

		public string Subject
		{
			get;
			private set;
		}

		public string Extra
		{
			get;
			private set;
		}

		public string Language
		{
			get;
			set;
		}

		public string Culture
		{
			get;
			set;
		}

		public DateTime LastProcessed
		{
			get;
			set;
		}

		public string TimeZoneId
		{
			get;
			set;
		}

		private AutoRule()
		{
		}

		public AutoRule(int scheduleId, int customReportId, Frequency frequency, bool isActive, ReportDestination destination,
			bool useCustomSchedule, string subject, string extra, string language, string culture, DateTime lastProcessed,string timezoneId)
		{
			ScheduleId = scheduleId;
			CustomReportId = customReportId;
			Frequency = frequency;
			IsActive = isActive;
			Destination = destination;
			UseCustomSchedule = useCustomSchedule;
			Subject = subject;
			Extra = extra;
			Language = NormalizeCultureString(language);
			Culture = NormalizeCultureString(culture);
			LastProcessed = lastProcessed;
			TimeZoneId = timezoneId;

			// Validation runs after every property is assigned, so it checks the stored
			// Destination rather than a parameter.
			Validate();
		}

		/// <summary>
		/// Expects a tag with at least one hyphen: "EN-us" becomes "en-US", and a three-part tag
		/// keeps only two parts ("zh-Hans-CN" becomes "zh-HANS"). A tag without '-' throws
		/// IndexOutOfRangeException at parts[1].
		/// </summary>
		private string NormalizeCultureString(string cultureString)
		{
			string[] parts = cultureString.Split('-');
			return parts[0].ToLower() + "-" + parts[1].ToUpper();
		}

		/// <summary>
		/// Dialogue, Email and File destinations with an empty address list throw
		/// ArgumentException; every other destination type passes even with no addresses.
		/// </summary>
		private void Validate()
		{
			switch (Destination.Type)
			{
				case DestinationType.Dialogue:
				case DestinationType.Email:
				case DestinationType.File:
					if (Destination.AddressList.Count == 0)
					{
						throw new ArgumentException("Report destination is not specified");
					}
					break;
				default:
					break;
			}
		}

		public DateTime? GetLatestTriggerUpToNow(DateTime now)
		{
			DateTime latestTrigger = Frequency.GetLatestTriggerUpToGivenTime(now);
			// Sub-second ticks are dropped because triggers have zero seconds. For example,
			// LastProcessed 08:00:00.500 becomes 08:00:00, so an 08:00 trigger equals it and is
			// not returned again.
			DateTime lastProcessedRounded = LastProcessed.AddTicks(-(LastProcessed.Ticks % TimeSpan.TicksPerSecond));

			// The comparison is strict: a trigger equal to the rounded LastProcessed counts as
			// already handled and yields null.
			if (latestTrigger > lastProcessedRounded)
			{
				return latestTrigger;
			}
			return null;
		}

		public override string ToString()
		{
			return string.Format("Automatic rule [ScheduleId={0} CustomReportId={1} IntervalId='{2}' Address={3} Culture={4} LastProcessed={5}]",
				ScheduleId, CustomReportId, Frequency.id, Destination.AddressString(), Culture, LastProcessed.ToString("s"));
		}
	}
}
